using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/// <summary>
/// Reads the cross-promotion ad settings from the XML at xml_url for AdIcon_Shower.
/// </summary>
public class ReaderXMLController : MonoBehaviour
{
    public static ReaderXMLController instance;
    /// <summary>
    /// URL or file path of the settings XML.
    /// </summary>
    public string xml_url;
    /// <summary>
    /// Set once the remove-ads purchase is made; the purchase itself is not part of this code.
    /// </summary>
    public bool Ads_Purchase;
    public bool is_ParsingDone;
    public bool checkAdIcon;
    public bool icon_firstload;
    public bool icon_iterate;
    public string icon_linkKey;
    public List<string> Iconlist = new List<string>();

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        StartCoroutine("ReadXML_Routine");
    }

    IEnumerator ReadXML_Routine()
    {
        WWW www = new WWW(xml_url);
        yield return www;
        if (www.error != null)
        {
            // is_ParsingDone stays false, so the ad icon stays hidden.
            Debug.Log("xml not find");
            yield break;
        }
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(www.text);
        XmlElement adicon = (XmlElement)doc.SelectSingleNode("ads/adicon");
        checkAdIcon = adicon.GetAttribute("check") == "true";
        icon_firstload = adicon.GetAttribute("firstload") == "true";
        icon_iterate = adicon.GetAttribute("iterate") == "true";
        icon_linkKey = adicon.GetAttribute("linkkey");
        foreach (XmlNode icon in adicon.SelectNodes("icon"))
        {
            Iconlist.Add(icon.InnerText);
        }
        is_ParsingDone = true;
    }

    /// <summary>
    /// The URL's file name up to its last split: "icons/com.example.one.png" gives "com.example.one".
    /// </summary>
    public string Get_package(string url, string split)
    {
        string file = url.Substring(url.LastIndexOf('/') + 1);
        return file.Substring(0, file.LastIndexOf(split));
    }
}
