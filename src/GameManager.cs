using UnityEngine;

/// <summary>
/// The level's manager: levels report success through the static instance.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public GameObject successPanel;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Shows the level-complete panel.
    /// </summary>
    public void OnSucess()
    {
        successPanel.SetActive(true);
    }
}
