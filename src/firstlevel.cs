/*
 * Handles hits from objects tagged Stone entering the trigger: each hit lowers a fill image and
 * the health count and briefly shows a dirt effect. On the fatal hit it swaps in the blast, then
 * reports success and hides the main object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class firstlevel : MonoBehaviour
{
    public GameObject dirrt;
    public GameObject blast;
    public GameObject aura;
    public GameObject statue;
    public GameObject mainn;
    public Image imgg;
    public int healthh = 500;
    public int HP = 100;
    int hp=100;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        }

        void OnTriggerEnter(Collider myTrigger)
        {

        if (myTrigger.gameObject.tag == "Stone")
            {
            // The fill loses a tenth per hit, so it empties after ten hits.
            imgg.fillAmount -= 0.1f;
            healthh = healthh - 10;
            StartCoroutine("dirtRoutine");
            // This is true only for the hit that takes health below zero. From 500 that is the
            // 51st hit, so later hits never restart the ending.
            if (healthh < 0 && healthh + 10 >= 0)
            {
                blast.SetActive(true);
                dirrt.SetActive(false);
                aura.SetActive(false);
                statue.SetActive(false);
                StartCoroutine("completeRoutine");
            }
            
            Debug.Log("health" + healthh);

                

                
            }
        }

        IEnumerator dirtRoutine()
        {

            dirrt.SetActive(true);
            yield return new WaitForSeconds(1f);

            dirrt.SetActive(false);

            Debug.Log("hitt");
        }

    /// <summary>
    /// Success is reported two seconds after the fatal hit, and the main object is hidden two
    /// seconds later.
    /// </summary>
    IEnumerator completeRoutine()
    {

        Debug.Log("complte");
            yield return new WaitForSeconds(2);
        GameManager.instance.OnSucess();
        yield return new WaitForSeconds(2);
        mainn.SetActive(false);
    }
    

}
