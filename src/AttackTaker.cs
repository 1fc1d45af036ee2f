/*
 * Passes hits from objects tagged Hit, by collision or by trigger, to the HealthManager on
 * mainObj. The checkAttack flag works as a cooldown. Taking a hit clears it, and on_reaction,
 * scheduled by Invoke 1.5 seconds later, sets it again so later hits count.
 */
using UnityEngine;
using UnityEngine.UI;

public class AttackTaker : MonoBehaviour
{

    public GameObject mainObj;
    bool checkAttack;

    void Start()
    {
        checkAttack = true;
    }

    void OnCollisionEnter(Collision col)

    {
        if (col.gameObject.CompareTag("Hit"))
        {
            if (checkAttack == true)
            {
                // Only the listed projectile instances count, matched by their exact names. Unity
                // appends (Clone) to the names of instantiated copies.
                if (col.gameObject.name == "bullet_normalgun(Clone)" || col.gameObject.name == "bullet_normal low(Clone)" ||
                    col.gameObject.name == "bullet_normal lowe(Clone)" || col.gameObject.name == "bullet_minirocket_Low(Clone)" ||
                    col.gameObject.name == "bullet_cannon_Low(Clone)" || col.gameObject.name == "bullet_naparm_Low(Clone)" ||
                    col.gameObject.name == "bullet_ray_Low(Clone)" || col.gameObject.name == "bullet_rocket_Low(Clone)")
                {


                    if (mainObj.CompareTag("Player"))
                    {
                        checkAttack = false;

                        mainObj.GetComponent<HealthManager>().OnHit(col);

                        Invoke("on_reaction", 1.5f);





                    }
                    else if (mainObj.CompareTag("Enemy"))
                    {
                        // Enemies take every matching hit with no cooldown, because checkAttack is
                        // left set.
                        mainObj.GetComponent<HealthManager>().OnHit(col);
                    }
                }
                

               
            }
        }
    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("Hit"))
        {
            if (checkAttack == true)
            {



                // Unlike the collision path, the trigger path applies the cooldown whatever
                // mainObj's tag is.
                checkAttack = false;

                Invoke("on_reaction", 1.5f);

                mainObj.GetComponent<HealthManager>().OnHit(col);

            }
        }

    }

    public void on_reaction()
    {
        checkAttack = true;
    }
}
