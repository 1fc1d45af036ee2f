using UnityEngine;

/// <summary>
/// Empty component; attaching it adds no behaviour to a GameObject.
/// </summary>
public class enemyscript : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
