using UnityEngine;

/// <summary>
/// Sits on the object tagged GameController and holds the player that enemies chase.
/// </summary>
public class GameController : MonoBehaviour
{
    public GameObject curr_Player;
}
