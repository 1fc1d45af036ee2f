/*
 * Logs a debug message whenever a collider tagged TrafficCar enters this object's trigger volume.
 */
using UnityEngine;

public class AttackGiver : MonoBehaviour
{
    public int DamageToGiveval;
    public GameObject mainobj;
    public GameObject HitFx;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "TrafficCar")
        {
 
            Debug.Log("trigggger");
		  
        }


    }



}
