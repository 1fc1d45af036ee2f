// Stand-in for Unity's UI module, not Unity itself: the two graphics the game's scripts use.
using System;

namespace UnityEngine.UI
{
    public class RawImage : Behaviour
    {
        public Texture texture;
    }

    public class Image : Behaviour
    {
        float fill = 1f;

        public float fillAmount
        {
            get => fill;
            set => fill = Math.Clamp(value, 0f, 1f);
        }
    }
}
