/*
 * Counts trigger hits against a health pool. On the hit that first drops it below zero, it plays a
 * death animation and, two seconds later, destroys the linked object and reports success to the
 * game manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class healtthhh : MonoBehaviour
{
    public Image imggg;
    public Animator anim;
    public GameObject victoryrobot;

    public int HP = 100;
    private int hp = 100;
    public int healthhh = 200;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {


    }
    private void OnTriggerEnter(Collider myTrigger)
    {

        if (myTrigger.gameObject.tag == "Stone")
        {
            imggg.fillAmount -= 0.1f;
        }
        healthhh = healthhh - 10;
        Debug.Log("health" + healthhh);

        // Starting from 200, the 21st hit gives -10 and passes this test. Every later hit fails
        // the second check, so this block runs only once.
        if (healthhh < 0 && healthhh + 10 >= 0)
        {

            anim.Play("Die");
            StartCoroutine("off");

            Debug.Log("zeroo?>");
        }

    }
    IEnumerator off()
    {
        yield return new WaitForSeconds(2f);
        Destroy(this.victoryrobot);
        GameManager.instance.OnSucess();

    }


}
