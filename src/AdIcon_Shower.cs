/*
 * Shows a promotional icon on this object's RawImage, with an optional first child as a second
 * image layer, taking icon URLs from ReaderXMLController.instance. On enable it hides itself if
 * ads were purchased or the icon list is not ready; otherwise it picks an icon and starts loading
 * it. Each icon is read from a PNG cache under Application.persistentDataPath, or downloaded and
 * then written to that cache. When a child exists, CallManageRoutine runs a timed cycle: it loads
 * a different icon into the child, reveals it, copies it onto the main image, then calls
 * switch_IconController to begin the next round.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class AdIcon_Shower : MonoBehaviour
{
    /// <summary>
    /// The two-layer rotation runs only while this is true; icon_Controller clears it when the
    /// object has no children, and from then on only the main image is loaded.
    /// </summary>
    public bool AdiconSwitch=true;
    /// <summary>
    /// Set in icon_Controller; the child routines and CallManageRoutine use it without a null
    /// check, so they are started only while AdiconSwitch is true.
    /// </summary>
    GameObject adiconchild;
    /// <summary>
    /// Package of the icon on the main image; it names the cache file and is the id that
    /// on_Icon_Click opens.
    /// </summary>
    public string temp_addpackage { get; set; }
    public string temp_iconurl { get; set; }
    /// <summary>
    /// Icon chosen for the child layer; CallManageRoutine copies both child fields into the main
    /// ones once the child has loaded.
    /// </summary>
    string tempChild_addpackage;
    string tempChild_iconurl;
    /// <summary>
    /// Set true only after a child icon loads; loadnextimage clears it before each new pick.
    /// </summary>
    bool is_childimage;
    /// <summary>
    /// Counts switch_IconController calls made while no child is loaded; the third such call (0 to
    /// 1, 1 to 2, then 2 &gt; 1) forces a new pick.
    /// </summary>
    int loopturn;
    void OnEnable()
    {
        // Runs before the checks below, so each re-enable advances the rotation state.
        switch_IconController();
        if (this.GetComponent(typeof(RawImage)) != null)
        {
            // Stays hidden until a load routine assigns a texture and enables it again.
            this.GetComponent<RawImage>().enabled = false;
        }
        if (ReaderXMLController.instance != null)
        {
            if (ReaderXMLController.instance.Ads_Purchase)
            {
                gameObject.SetActive(false);
                return;
            }
            else if (ReaderXMLController.instance.is_ParsingDone && ReaderXMLController.instance.checkAdIcon && ReaderXMLController.instance.Iconlist.Count > 0)
            {
                icon_Controller();
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void icon_Controller()
    {
        if (AdiconSwitch)
        {
            if (gameObject.transform.childCount > 0)
            {
                adiconchild = gameObject.transform.GetChild(0).gameObject;
            }
            else
            {
                AdiconSwitch = false;
            }
        }
        // With icon_iterate set, each enable picks a random Iconlist entry; otherwise the first
        // entry is always used.
        if (ReaderXMLController.instance.icon_firstload && ReaderXMLController.instance.icon_iterate)
        {
            if (ReaderXMLController.instance.Iconlist.Count > 0)
            {
                temp_iconurl = ReaderXMLController.instance.Iconlist[UnityEngine.Random.Range(0, ReaderXMLController.instance.Iconlist.Count)];
                temp_addpackage = ReaderXMLController.instance.Get_package(temp_iconurl, ".");
                loadicons();
            }
        }
        else if (ReaderXMLController.instance.icon_firstload)
        {
            temp_iconurl = ReaderXMLController.instance.Iconlist[0];
            temp_addpackage = ReaderXMLController.instance.Get_package(temp_iconurl, ".");
            StartCoroutine("LoadSave_Icon_Routine");
            loadicons();
        }
    }

    void loadicons()
    {
        if (AdiconSwitch)
        {
            // A re-enable may have started a cycle already: keep only this one.
            StopAllCoroutines();
            // The child starts on the same icon as the main image, so the first cycle shows a copy
            // before the rotation moves on.
            tempChild_iconurl = temp_iconurl;
            tempChild_addpackage = temp_addpackage;
            StartCoroutine("LoadSave_Icon_Routine");
            StartCoroutine("ChildObj_LoadSave_Icon_Routine");
            StartCoroutine("CallManageRoutine");
        }
        else
        {
            StartCoroutine("LoadSave_Icon_Routine");
        }
    }

    public void on_Icon_Click()
    {
        // Uses whichever package the main image currently shows, which changes each time
        // CallManageRoutine copies the child over.
        Application.OpenURL("market://details?id=" + temp_addpackage);
    }

    public void OnCrossbtn()
    {
        if (this.gameObject.activeInHierarchy)
        {
            // Hiding the object stops all of its coroutines; On_nowObject is scheduled for 10
            // seconds later to show it again and rerun OnEnable.
            this.gameObject.SetActive(false);
            Invoke("On_nowObject", 10f);
        }
    }
    void On_nowObject()
    {
        this.gameObject.SetActive(true);
    }

    void loadnextimage()
    {
        is_childimage = false;
        string loadicon = tempChild_iconurl;
        // Up to five random draws look for a URL that differs from the current child; with a
        // single-entry list, or after five matching draws, the same icon is loaded again.
        for (int i = 0; i < 5; i++)
        {
            tempChild_iconurl = ReaderXMLController.instance.Iconlist[UnityEngine.Random.Range(0, ReaderXMLController.instance.Iconlist.Count)];
            if (loadicon != tempChild_iconurl)
            {
                break;
            }
        }
        tempChild_addpackage = ReaderXMLController.instance.Get_package(tempChild_iconurl, ".");
        StartCoroutine("ChildObj_LoadSave_Icon_Routine");
        StartCoroutine("CallManageRoutine");
    }

    void switch_IconController()
    {
        if (is_childimage)
        {
            loopturn = 0;
            loadnextimage();
        }
        else if (AdiconSwitch && loopturn > 1)
        {
            StopAllCoroutines();
            loopturn = 0;
            loadnextimage();
        }
        else
        {
            loopturn++;
        }
    }

    IEnumerator CallManageRoutine()
    {
        // Real-time waits keep running when Time.timeScale is zero; one full cycle lasts 5.8
        // seconds (3 + 1.8 + 1).
        yield return new WaitForSecondsRealtime(3f);
        if (is_childimage)
        {
            adiconchild.SetActive(true);
        }
        yield return new WaitForSecondsRealtime(1.8f);
        if (is_childimage)
        {
            // The child routine has already cached this file, so the main load normally reads it
            // from disk.
            temp_iconurl = tempChild_iconurl;
            temp_addpackage = tempChild_addpackage;
            StartCoroutine("LoadSave_Icon_Routine");
        }
        yield return new WaitForSecondsRealtime(1f);
        // switch_IconController starts the next child load and a new CallManageRoutine, which
        // continues the loop.
        switch_IconController();
    }

    IEnumerator LoadSave_Icon_Routine()
    {
        // The 250x250 size is only a starting point; LoadImage resizes the texture to the decoded
        // image.
        Texture2D tex = new Texture2D(250, 250);
        // The cache name is package + icon_linkKey + ".png" and is shared with the child routine,
        // so either routine can fill the cache for the other.
        if (System.IO.File.Exists(Application.persistentDataPath + "/" + temp_addpackage + ReaderXMLController.instance.icon_linkKey + ".png"))
        {
            tex.LoadImage(System.IO.File.ReadAllBytes(Application.persistentDataPath + "/" + temp_addpackage + ReaderXMLController.instance.icon_linkKey + ".png"));
            if (this.GetComponent(typeof(RawImage)) != null)
            {
                this.GetComponent<RawImage>().enabled = true;
                // Destroys the previous texture so each swap does not leave the old one in memory.
                Destroy(this.GetComponent<RawImage>().texture);
                this.GetComponent<RawImage>().texture = tex;
            }
        }
        else
        {
            WWW www = new WWW(temp_iconurl);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("icon not find");
                // A failed download hides the whole object, which also stops its coroutines and
                // the rotation.
                this.gameObject.SetActive(false);
            }
            else
            {
                tex.LoadImage(www.bytes);
                if (this.GetComponent(typeof(RawImage)) != null)
                {
                    this.GetComponent<RawImage>().enabled = true;
                    Destroy(this.GetComponent<RawImage>().texture);
                    this.GetComponent<RawImage>().texture = tex;
                }
                System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + temp_addpackage + ReaderXMLController.instance.icon_linkKey + ".png", www.bytes);
            }
        }
    }
    /// <summary>
    /// Runs the same load-and-cache steps as LoadSave_Icon_Routine on the child and its fields;
    /// is_childimage records success for CallManageRoutine and switch_IconController.
    /// </summary>
    IEnumerator ChildObj_LoadSave_Icon_Routine()
    {
        Texture2D tex = new Texture2D(250, 250);
        if (System.IO.File.Exists(Application.persistentDataPath + "/" + tempChild_addpackage + ReaderXMLController.instance.icon_linkKey + ".png"))
        {
            tex.LoadImage(System.IO.File.ReadAllBytes(Application.persistentDataPath + "/" + tempChild_addpackage + ReaderXMLController.instance.icon_linkKey + ".png"));
            if (adiconchild.GetComponent(typeof(RawImage)) != null)
            {
                adiconchild.GetComponent<RawImage>().enabled = true;
                Destroy(adiconchild.GetComponent<RawImage>().texture);
                adiconchild.GetComponent<RawImage>().texture = tex;
            }
            is_childimage = true;
        }
        else
        {
            WWW www = new WWW(tempChild_iconurl);
            yield return www;
            if (www.error != null)
            {
                Debug.Log("icon not find");
                // On failure only the child is hidden; the main image and the running cycle carry
                // on.
                adiconchild.SetActive(false);
                is_childimage = false;
            }
            else
            {
                tex.LoadImage(www.bytes);
                if (adiconchild.GetComponent(typeof(RawImage)) != null)
                {
                    adiconchild.GetComponent<RawImage>().enabled = true;
                    Destroy(adiconchild.GetComponent<RawImage>().texture);
                    adiconchild.GetComponent<RawImage>().texture = tex;
                }
                System.IO.File.WriteAllBytes(Application.persistentDataPath + "/" + tempChild_addpackage + ReaderXMLController.instance.icon_linkKey + ".png", www.bytes);
                is_childimage = true;
            }
        }
    }
}
