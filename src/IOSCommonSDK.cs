/*
 * iOS version of the SDK facade. Initialization only attaches a CommonSDKBehaviour under the _data
 * object, and device info and mail go through that behaviour. Twitter sharing opens a web intent
 * link built from the share text, an image link and the app link.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class IOSCommonSDK : UserSDKBase
{
    private const string _devKey = "YOUR_APPSFLYER_DEV_KEY";
    private const string _appID = "YOUR_APPLE_APP_ID";
    private const string _twImageUrl = "https://social.example/status/photo/1";
    private const string _fbImageUrl = "https://images.example/share.jpg";

    private const string _url = "http://link.example/app";

    public const string _twitterAddress = "https://twitter.com/intent/tweet";

    private void AttachMain()
    {
        GameObject parent = GameObject.Find("_data");
        if (parent != null)
        {
            GameObject child = new GameObject("SDKMain");
            child.transform.parent = parent.transform;
            child.AddComponent<CommonSDKBehaviour>();
        }
    }

    public override void InitSDK()
    {
        AttachMain();
    }

    private void InitCallback()
    {
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            Time.timeScale = 0f;
        }
        else
        {
            Time.timeScale = 1f;
        }
    }

    public override void GetDevInfo()
    {
        CommonSDKBehaviour.Intance.GetDevInfo();
    }

    public override void TestPay()
    {
    }

    public override void SendMail()
    {
        CommonSDKBehaviour.Intance.SendMail();
    }

    public override void SendLevelInfoByParams(string eventName, int totalTime, string pos)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("af_level_time", totalTime.ToString());
        dic.Add("af_level_pos", pos);
    }

    public override void FBLoginAndShare()
    {
    }

    public override void TWLoginAndShare(string defaultStr = null)
    {
        // Builds _twitterAddress?text=<text><space and image link>&url=<app link>. The image link
        // is appended inside the text parameter rather than sent separately, and each piece is
        // URL-escaped so spaces and symbols survive.
        StringBuilder strLink = new StringBuilder(_twitterAddress);
        strLink.Append("?text=");
        // Null or empty input falls back to the built-in promotional text.
        if (string.IsNullOrEmpty(defaultStr))
            strLink.Append(WWW.EscapeURL(" I am enjoy #LitTheTorch.It`s stunning.Can you play better than me?!"));
        else
            strLink.Append(WWW.EscapeURL(defaultStr));

        strLink.Append(WWW.EscapeURL(" " + _twImageUrl));
        strLink.Append("&url=");
        strLink.Append(WWW.EscapeURL(_url));

        // Hands the finished link to the platform to open.
        Application.OpenURL(strLink.ToString());
    }
}
