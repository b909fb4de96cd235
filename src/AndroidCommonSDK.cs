/*
 * Android version of the SDK facade. InitSDK attaches a CommonSDKBehaviour under the _data scene
 * object and starts analytics with the app id read through Iap. Device info, test payment and mail
 * requests are forwarded to that behaviour's singleton, and the share methods do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class AndroidCommonSDK : UserSDKBase {

    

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
		// Relies on Iap.m_instance, which Iap.Start assigns just before it calls InitSDK.
		Umeng.Analytics.StartWithAppKeyAndChannelId("YOUR_UMENG_APP_KEY",Iap.m_instance.getAppid());
    }

	public override void GetDevInfo()
	{
        CommonSDKBehaviour.Intance.GetDevInfo();	
	}

	public override void TestPay()
	{
		CommonSDKBehaviour.Intance.TestPay();
	}

    public override void SendMail()
    {
        CommonSDKBehaviour.Intance.SendMail();
    }

    public override void FBLoginAndShare()
    {

    }

    public override void TWLoginAndShare(string defaultStr = null)
    {

    }


    public override void SendLevelInfoByParams(string eventName, int totalTime, string pos)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("af_level_time", totalTime.ToString());
        dic.Add("af_level_pos", pos);
    }
}
