/*
 * Passes Facebook, Twitter and mail requests from the _data object on to the SDK reached through
 * UserSdkMgr.It; Awake publishes the instance as m_instance.
 */
using UnityEngine;

/// <summary>
/// 分享及邮件，挂在_data上
/// </summary>
public class ShowModule : MonoBehaviour
{
    public static ShowModule m_instance;

    void Awake()
    {
        m_instance = this;
    }

    public void fbShare(string text)
    {
        UserSdkMgr.It.sdk.FBLoginAndShare();
    }

    public void ttShaer(string text)
    {
        UserSdkMgr.It.sdk.TWLoginAndShare(text);
    }

    public void SendMail(string text)
    {
        UserSdkMgr.It.sdk.SendMail();
    }
}
