/*
 * Groups one player's object, camera, spawn, death and UI references for editing in the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class playerData
{
    public GameObject player;
    public GameObject death_Obj;
    public GameObject spawn_Obj;
    public GameObject player_cam;
    public GameObject UI;
}
