using UnityEngine;

public class UserSdkMgr {
    private UserSDKBase _sdk;
    public UserSDKBase sdk { get { return _sdk; } }
    private static UserSdkMgr _it;
    public UserSdkMgr() {
        SetSdk();
    }
    public static UserSdkMgr It
    {
        get {
            if(_it == null)
                _it = new UserSdkMgr();
            return _it;
        }
    }

    private void SetSdk()
    {
#if UNITY_ANDROID
        _sdk = new AndroidCommonSDK();
        _sdk.CreatData(new AndroidCommonData());
#elif UNITY_IOS
        _sdk = new IOSCommonSDK();
        _sdk.CreatData(new IOSCommonData());
#endif
    }
}
