/*
 * Scene component that bridges to the Android activity. Each request method fetches
 * UnityPlayer.currentActivity and calls a Java method on it by name. A reply given to ShowDevInfo
 * is rebroadcast as a REFRESH_INFO event for the device-data holders.
 */
using UnityEngine;

public class CommonSDKBehaviour : MonoBehaviour
{


    #region STATIC INSTANCE VARIABLES

    private static CommonSDKBehaviour _intance;

    public static CommonSDKBehaviour Intance
    {
        get
        {
            if (_intance == null)
                _intance = new CommonSDKBehaviour();
            return _intance;
        }
    }

    #endregion

    private void Awake()
    {
        // Replaces whatever instance the getter created with this attached component, so calls
        // made after the object exists go through it.
        _intance = this;
    }

    public void GetDevInfo() {
        using (AndroidJavaClass jClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jObj = jClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jObj.Call("QueryDevInfo");
            }
        }
    }

    public void TestPay()
    {
        using (AndroidJavaClass jClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jObj = jClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jObj.Call("PayOnClick");
            }
        }
    }

    public void SendMail()
    {
        using (AndroidJavaClass jClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (AndroidJavaObject jObj = jClass.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                jObj.Call("SendMail");
            }
        }
    }

    public void SendTW()
    {

    }

    private void ShowDevInfo(string msg)
    {
        // Wraps the raw message as the event's first parameter, which both data classes read as a
        // string.
        GlobalEvents.It.events.dispatchEvent(new HEventWithParams("REFRESH_INFO", new object[] { msg }));
    }
}
