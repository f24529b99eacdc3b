/*
 * Fetches a banner from the house ad server and shows it as a full-screen overlay that pauses
 * play. loadbanner reads an XML banner description, loads its image into instImage, activates
 * instcanvas, stops time and stores the next allowed show time, then reports an impression.
 * clicked reports a click using the stored banner fields and then resumes play; closenow also
 * hides the canvas. Start loads a banner once the stored next show time has passed.
 */
using System;
using System.Collections;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public partial class vg_interstitialingame : MonoBehaviour
{
    /// <summary>
    /// Filled from the last banner shown by loadbanner and sent back to the server in click and
    /// impression reports.
    /// </summary>
    public string spotid;
    public string adid;
    public string blink;
    public int loadcount;
    public int clickcount;
    public int impressiecount;
    public int showplace;
    public GameObject instcanvas;
    public Image instImage;
    private Texture2D bannerimg;
    /// <summary>
    /// Base URL for every loadbanneringame.php request.
    /// </summary>
    public static string houseadslink = "https://ads.example/sypk7/araa/popup/admobhd/eg";

    private void Awake()
    {
    }

    private void SetInit()
    {
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
            return;

    }

    private void Start()
    {
        // A banner is asked for once the last one's show timeout has passed.
        int cur_time = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc)).TotalSeconds;
        if (cur_time >= PlayerPrefs.GetInt("vginstshowtimeoutpromo", 0))
            base.StartCoroutine(loadbanner());
    }

    public void clicked()
    {
        MonoBehaviour.print("click");
        base.StartCoroutine(makeclick());
    }

    /// <summary>
    /// Restores normal time, undoing the pause loadbanner applies when the ad is shown.
    /// </summary>
    public void closenow()
    {
        Time.timeScale = 1f;
        base.StartCoroutine(removenowdelay());
    }

    private IEnumerator removenowdelay()
    {

        yield return 1;
        instcanvas.SetActive(false);
    }

    private IEnumerator makeclick()
    {
        WWW request = new WWW(string.Concat(new string[]
        {
            vg_interstitialingame.houseadslink,
            "/loadbanneringame.php?clicked=1&spotid=",
            spotid,
            "&adid=",
            adid,
            "&bid=",
            vg_interstitial.GBundleId,
            "&deviceid=",
            SystemInfo.deviceUniqueIdentifier
        }));
        // Waits for the click report to finish, and its response is not read.
        yield return request;
        Debug.Log("click command " + blink);
        // A link such as "IAP:coins" logs "coins" as the in-app target, while other links are only
        // logged above.
        string[] result = blink.Split(new string[]
        {
            ":"
        }, StringSplitOptions.None);
        //handle your result here.
        if (result[0] == "IAP")
            Debug.Log("show inapp -> " + result[1]);
        closenow();
    }

    private IEnumerator impressionok()
    {
        WWW request = new WWW(string.Concat(new string[]
        {
            vg_interstitialingame.houseadslink,
            "/loadbanneringame.php?impressieok=1&spotid=",
            spotid,
            "&adid=",
            adid,
            "&bid=",
            vg_interstitial.GBundleId,
            "&deviceid=",
            SystemInfo.deviceUniqueIdentifier,
        }));
        yield return request;
    }

    public IEnumerator loadbanner(int start = 0)
    {
        Debug.Log(houseadslink + "/loadbanneringame.php?load=" + start + "&bid=" + vg_interstitial.GBundleId + "&deviceid=" + SystemInfo.deviceUniqueIdentifier);
        WWW www = new WWW(houseadslink + "/loadbanneringame.php?load=" + start + "&bid=" + vg_interstitial.GBundleId + "&deviceid=" + SystemInfo.deviceUniqueIdentifier);
        yield return www;
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, the parser fetches no external DTDs or entities that the response
        // references.
        xmlDoc.XmlResolver = null;
        xmlDoc.LoadXml(www.text); // load the response.
        XmlNodeList nodes = xmlDoc.SelectNodes("banner"); // array of the banner nodes.

        // A packed value of "zero" means there is no ad, so the coroutine stops before the canvas,
        // pause or timeout are touched.
        if (nodes[0].SelectSingleNode("packed").InnerText == "zero")
        {
            yield break;
        }


        WWW imageRequest = new WWW(nodes[0].SelectSingleNode("image").InnerText);
        // LoadImageIntoTexture resizes the texture to the downloaded image, so 300x250 is only the
        // starting size.
        bannerimg = new Texture2D(300, 250, TextureFormat.RGB24, false);
        yield return imageRequest;
        imageRequest.LoadImageIntoTexture(bannerimg);

        var sprite = Sprite.Create(bannerimg, new Rect(0, 0, bannerimg.width, bannerimg.height), new Vector2(0.5f, 0.5f));
        instImage.sprite = sprite;



        //showing
        instcanvas.SetActive(true);
        Time.timeScale = 0f;
        spotid = nodes[0].SelectSingleNode("spotid").InnerText;
        adid = nodes[0].SelectSingleNode("adid").InnerText;
        blink = nodes[0].SelectSingleNode("link").InnerText;
        DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // Current time as whole seconds since the Unix epoch.
        int cur_time = (int)(System.DateTime.UtcNow - epochStart).TotalSeconds;

        int showtimeoutvalue = int.Parse(nodes[0].SelectSingleNode("showtimeout").InnerText);


        // Stores the earliest time for the next ad. With a showtimeout of 5, the stored value is
        // now plus 300 seconds.
        PlayerPrefs.SetInt("vginstshowtimeoutpromo", (cur_time + (showtimeoutvalue * 60)));


        // The impression is reported only after the ad is on screen.
        StartCoroutine(impressionok());

    }
}
