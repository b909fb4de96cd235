/// <summary>
/// Platform-neutral facade the game calls for SDK features; each platform subclass implements the
/// actions, and CreatData attaches the device-data holder exposed as data.
/// </summary>
public abstract class UserSDKBase  {
    private BaseDevData _data;
    public BaseDevData data { get { return _data; } }
    public void CreatData(BaseDevData devData)
    {
        _data = devData;
    }
    public abstract void InitSDK();
    public abstract void GetDevInfo();
    public abstract void TestPay();
    public abstract void SendMail();
    public abstract void SendLevelInfoByParams(string eventName, int totalTime, string pos);
    public abstract void FBLoginAndShare();
    public abstract void TWLoginAndShare(string defaultStr = null);
}
