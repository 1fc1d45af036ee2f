/*
 * Counts trigger hits against a health pool. When health first drops below zero, it plays a death
 * animation and destroys the linked object two seconds later, without reporting to any manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class healtthhh1 : MonoBehaviour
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
        // Every trigger entry costs 10 health whatever its tag, while only stones shrink the bar
        // image.
        healthhh = healthhh - 10;
        Debug.Log("health" + healthhh);
        
        // This passes on the 21st hit from 200 and on no later one.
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
        
    }


}
