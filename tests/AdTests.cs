/*
 * Drives the ad scripts through the frame loop. Most tests write icon files and a settings XML
 * into a temporary folder and let a ReaderXMLController read them with a short Host.Run. They then
 * build an icon object whose AdIcon_Shower is added while the object is inactive, switch it on,
 * and check what a player would see. The icon files hold their own names as text, so decoding a
 * shown texture's bytes gives "one" or "two". Persistent data points at a subfolder, so the icon
 * cache can be checked on disk.
 */
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The cross-promotion icon (AdIcon_Shower), its settings (ReaderXMLController) and AdOrderList.
/// </summary>
public class AdTests : SceneTest
{
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own folder.
    /// </summary>
    readonly string folder = Directory.CreateTempSubdirectory("adtests").FullName;

    public AdTests()
    {
        Application.persistentDataPath = Directory.CreateDirectory(Path.Combine(folder, "data")).FullName;
        File.WriteAllText(Icon("one"), "one");
        File.WriteAllText(Icon("two"), "two");
    }

    string Icon(string name) => Path.Combine(folder, "com.example." + name + ".png");

    /// <summary>
    /// Writes the settings XML, unless check is null, and lets the reader read it.
    /// </summary>
    ReaderXMLController Settings(string check, string iterate, params string[] icons)
    {
        // A null check names missing.xml, which is never written, so the read fails and the reader
        // logs "xml not find".
        string xml = Path.Combine(folder, check == null ? "missing.xml" : "ads.xml");
        if (check != null)
        {
            // Settings("true", "false", A, B) writes <ads><adicon check="true" firstload="true"
            // iterate="false" linkkey="1"><icon>A</icon><icon>B</icon></adicon></ads>.
            File.WriteAllText(xml, $"<ads><adicon check=\"{check}\" firstload=\"true\" iterate=\"{iterate}\" linkkey=\"1\">{string.Concat(icons.Select(icon => "<icon>" + icon + "</icon>"))}</adicon></ads>");
        }
        ReaderXMLController reader = new GameObject("ReaderXML").AddComponent<ReaderXMLController>();
        reader.xml_url = xml;
        // 0.1 s is 6 frames: Start runs in frame 1, and the routine resumes and parses in frame 2.
        Host.Run(0.1f);
        return reader;
    }

    static AdIcon_Shower Shower(bool withChild)
    {
        GameObject icon = new GameObject("AdIcon");
        // Inactive while the scripts are added, so only Awake runs; SetActive(true) then sends
        // OnEnable. The inactive child is not notified.
        icon.SetActive(false);
        icon.AddComponent<RawImage>();
        if (withChild)
        {
            GameObject child = new GameObject("AdIconChild");
            child.AddComponent<RawImage>();
            child.transform.parent = icon.transform;
            child.SetActive(false);
        }
        AdIcon_Shower shower = icon.AddComponent<AdIcon_Shower>();
        icon.SetActive(true);
        Host.Run(0.1f);
        return shower;
    }

    /// <summary>
    /// The icon a player sees on the object, or null.
    /// </summary>
    static string Shown(Component obj)
    {
        RawImage image = obj.GetComponent<RawImage>();
        // EncodeToPNG gives back the loaded bytes, so the decoded text names the icon file.
        return obj.gameObject.activeInHierarchy && image.enabled ? Encoding.UTF8.GetString(((Texture2D)image.texture).EncodeToPNG()) : null;
    }

    [Fact]
    public void Icon_shows_the_first_icon_downloaded_then_cached()
    {
        Settings("true", "false", Icon("one"), Icon("two"));
        AdIcon_Shower shower = Shower(false);
        Assert.Equal("one", Shown(shower));
        // Package "com.example.one" plus link key "1".
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "com.example.one1.png")));
        // With the source gone, "one" after the re-enables can only come from the cached copy.
        File.Delete(Icon("one"));
        for (int enable = 2; enable <= 3; enable++)
        {
            shower.gameObject.SetActive(false);
            shower.gameObject.SetActive(true);
        }
        Host.Run(6f);
        Assert.Equal("one", Shown(shower));
    }

    [Fact]
    public void Icon_with_iterate_shows_a_random_one()
    {
        // A fixed seed makes the random pick repeatable; with seed 0 it is "two".
        Random.InitState(0);
        Settings("true", "true", Icon("one"), Icon("two"));
        Assert.Equal("two", Shown(Shower(false)));
    }

    [Theory]
    [InlineData("purchase")]
    [InlineData("no settings")]
    [InlineData("check off")]
    [InlineData("no icons")]
    [InlineData("download fails")]
    public void Icon_stays_hidden(string reason)
    {
        string icon = reason == "download fails" ? Icon("missing") : Icon("one");
        // "no settings" writes no XML, "check off" sets check to false, "no icons" lists none, and
        // "download fails" lists a file that was never written.
        ReaderXMLController reader = Settings(reason == "no settings" ? null : (reason == "check off" ? "false" : "true"), "false", reason == "no icons" ? new string[0] : new[] { icon });
        reader.Ads_Purchase = reason == "purchase";
        AdIcon_Shower shower = null;
        string log = Output(() => shower = Shower(false));
        Assert.Null(Shown(shower));
        Assert.False(shower.gameObject.activeSelf);
        Assert.Equal(reason == "download fails", log.Contains("icon not find"));
    }

    [Fact]
    public void Icon_rotates_through_its_child()
    {
        Random.InitState(1);
        Settings("true", "false", Icon("one"), Icon("two"));
        AdIcon_Shower shower = Shower(true);
        Transform child = shower.transform.GetChild(0);
        // Timing, counting Shower's 6 frames: after 179 frames (about 2.89 s) the child is hidden,
        // and after 19 more (3.19 s) it shows "one".
        Host.Run(2.8f);
        Assert.Null(Shown(child));
        Host.Run(0.3f);
        Assert.Equal("one", Shown(child));
        Host.Run(2.8f);
        Assert.Equal("two", Shown(child));
        // 288 more frames reach about 10.49 s; 19 more (10.78 s) switch the icon to "two".
        Host.Run(4.5f);
        Assert.Equal("one", Shown(shower));
        Texture shown = shower.GetComponent<RawImage>().texture;
        Host.Run(0.3f);
        Assert.Equal("two", Shown(shower));
        // The bool conversion is false, so the texture shown before was destroyed.
        Assert.False(shown);
    }

    [Fact]
    public void Icon_click_opens_the_store_page_of_its_package()
    {
        Settings("true", "false", Icon("one"));
        AdIcon_Shower shower = Shower(false);
        Assert.Contains("market://details?id=com.example.one", Output(shower.on_Icon_Click));
    }

    [Fact]
    public void Icon_closes_and_comes_back_after_10_s_through_its_checks()
    {
        Random.InitState(1);
        ReaderXMLController reader = Settings("true", "false", Icon("one"), Icon("two"));
        AdIcon_Shower shower = Shower(true);
        shower.OnCrossbtn();
        Assert.Null(Shown(shower));
        // 9.8 s is 627 frames, and 0.4 s is 26 more, so the icon returns between about 9.8 s and
        // 10.2 s after the close.
        Host.Run(9.8f);
        Assert.Null(Shown(shower));
        Host.Run(0.4f);
        Assert.Equal("one", Shown(shower));
        Host.Run(5f);
        Assert.Equal("one", Shown(shower));
        shower.OnCrossbtn();
        // The purchase is set after the second close, so the icon does not return after another
        // 10.2 s.
        reader.Ads_Purchase = true;
        Host.Run(10.2f);
        Assert.False(shower.gameObject.activeSelf);
    }

    [Fact]
    public void Settings_are_read_into_the_reader()
    {
        // The icon entries are only read here, never downloaded, so a relative path and an http
        // URL both pass through unchanged.
        ReaderXMLController reader = Settings("true", "true", "icons/com.example.one.png", "http://example.com/com.example.two.png");
        Assert.True(reader.is_ParsingDone && reader.checkAdIcon && reader.icon_firstload && reader.icon_iterate);
        Assert.Equal("1", reader.icon_linkKey);
        Assert.Equal(new[] { "icons/com.example.one.png", "http://example.com/com.example.two.png" }, reader.Iconlist);
        // "com.example.one.png" is cut at its last "." to give "com.example.one".
        Assert.Equal("com.example.one", reader.Get_package(reader.Iconlist[0], "."));
        Assert.Contains("xml not find", Output(() => Assert.False(Settings(null, null).is_ParsingDone)));
    }

    [Fact]
    public void Order_list_keeps_insertion_order_with_duplicates()
    {
        // Adds "two" twice to show that duplicates are kept in insertion order.
        AdOrderList list = new AdOrderList();
        list.add_Addata(2, "two", 20);
        list.add_Addata(1, "one", 10);
        list.add_Addata(2, "two", 20);
        Assert.Equal(new[] { "two", "one", "two" }, list.ad_list.Select(data => data.AdOrderName));
        Assert.Equal(new[] { 20, 10, 20 }, list.ad_list.Select(data => data.AdNumber));
    }
}
