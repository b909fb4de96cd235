/*
 * Checks the platform SDK layer the booted game sets up: the Android SDK and its device data,
 * device info arriving through the REFRESH_INFO event of GlobalEvents, the iOS data parser, and
 * calls that reach the phone. The iOS test changes which objects listen to REFRESH_INFO and puts
 * the listeners back in a finally block.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The platform SDK layer, as the booted game joins it.</summary>
public class SdkTests
{
    /// <summary>
    /// Builds a delegate to devData's RefreshInfo; delegates to the same method of the same object
    /// compare equal, so bindEventListener can be handed an equal one for that object.
    /// </summary>
    private static Action<HEvent> Listener(BaseDevData devData)
    {
        return (Action<HEvent>)Delegate.CreateDelegate(typeof(Action<HEvent>), devData, "RefreshInfo");
    }

    [Fact]
    public void TheGameStartsTheAndroidSdk()
    {
        Assert.Contains("[umeng] start YOUR_UMENG_APP_KEY channel test", Said(Boot));
        Assert.NotNull(GameObject.Find("_data/SDKMain").GetComponent<CommonSDKBehaviour>());
        Assert.IsType<AndroidCommonSDK>(UserSdkMgr.It.sdk);
        Assert.IsType<AndroidCommonData>(UserSdkMgr.It.sdk.data);
    }

    [Fact]
    public void DeviceInfoComesBackFromThePhoneThroughTheRefreshEvent()
    {
        Boot();
        AndroidCommonData fresh = new AndroidCommonData();
        Assert.Null(fresh.GetDevInfoByEnum(eDevInfo.language));
        // false takes fresh's handler off REFRESH_INFO, leaving the booted data to receive the
        // phone's answer.
        GlobalEvents.It.events.bindEventListener(false, "REFRESH_INFO", Listener(fresh));
        BaseDevData info = UserSdkMgr.It.sdk.data;
        int first = 0, second = 0;
        // Only the callback bound last runs on a refresh: first stays 0 and second becomes 1.
        info.BindEvent(() => first++);
        info.BindEvent(() => second++);
        UserSdkMgr.It.sdk.GetDevInfo();
        Assert.Equal(0, first);
        Assert.Equal(1, second);
        Assert.Equal(CultureInfo.CurrentCulture.TwoLetterISOLanguageName, info.GetDevInfoByEnum(eDevInfo.language));
        Assert.Equal(Environment.MachineName, info.GetDevInfoByEnum(eDevInfo.dev));
        // The Android data answers the text "null" from GetLanByEnum.
        Assert.Equal("null", info.GetLanByEnum(eDevInfo.language));
    }

    [Fact]
    public void IosDeviceInfoIsReadFromCommaSeparatedText()
    {
        Boot();
        // The booted data's handler is taken off so that only the new iOS data handles the
        // dispatched event.
        GlobalEvents.It.events.bindEventListener(false, "REFRESH_INFO", Listener(UserSdkMgr.It.sdk.data));
        IOSCommonData ios = new IOSCommonData();
        try
        {
            Assert.Null(ios.GetDevInfoByEnum(eDevInfo.language));
            // The iOS data splits "zh,CN" at the comma into language and country. With no refresh
            // callback bound it prints ToRefresh is null!, and dev, which the text lacks, logs key
            // is not exist! and gives null.
            Assert.Contains("ToRefresh is null!", Said(() => GlobalEvents.It.events.dispatchEvent(new HEventWithParams("REFRESH_INFO", new object[] { "zh,CN" }))));
            Assert.Equal("CN", ios.GetDevInfoByEnum(eDevInfo.country));
            Assert.Contains("key is not exist!", Said(() => Assert.Null(ios.GetDevInfoByEnum(eDevInfo.dev))));
            Assert.Equal("zh", ios.GetLanByEnum(eDevInfo.language));
        }
        finally
        {
            GlobalEvents.It.events.bindEventListener(false, "REFRESH_INFO", Listener(ios));
            GlobalEvents.It.events.bindEventListener(true, "REFRESH_INFO", Listener(UserSdkMgr.It.sdk.data));
        }
    }

    [Fact]
    public void MailTestPayAndTheTweetReachThePhone()
    {
        Boot();
        Assert.Contains("[phone] mail", Said(UserSdkMgr.It.sdk.SendMail));
        Assert.Contains("buyResult_fail", Said(UserSdkMgr.It.sdk.TestPay));
        UserSdkMgr.It.sdk.SendLevelInfoByParams("level", 30, "1");
        IOSCommonSDK ios = new IOSCommonSDK();
        // The tweet text and link are URL-encoded, spaces as + and reserved characters as
        // lowercase %xx; a null text falls back to a fixed message.
        Assert.Contains("open https://twitter.com/intent/tweet?text=I+won!+https%3a%2f%2fsocial.example%2fstatus%2fphoto%2f1&url=http%3a%2f%2flink.example%2fapp",
            Said(() => ios.TWLoginAndShare("I won!")));
        Assert.Contains("?text=+I+am+enjoy+%23LitTheTorch.It%60s+stunning", Said(() => ios.TWLoginAndShare(null)));
    }
}
