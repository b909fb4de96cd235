/*
 * Holds device info that arrives as a JSON string on the REFRESH_INFO event. It stores the keys
 * language, country and dev under eDevInfo values 0, 1 and 2, then runs the bound refresh
 * callback.
 */
using UnityEngine;
using LitJson;
public class AndroidCommonData : BaseDevData
{
    public AndroidCommonData() {
        Init();
    }

    private void Init()
    {
        GlobalEvents.It.events.bindEventListener(true, "REFRESH_INFO", RefreshInfo);
    }

    private void RefreshInfo(HEvent evt)
    {
        HEventWithParams eventWithParams = evt as HEventWithParams;
        if (eventWithParams == null)
            return;
        _strMap.Clear();
        string jsonStr = (string)eventWithParams.paras[0];
        JsonData tempJson = JsonMapper.ToObject(jsonStr);
        for (int i = 0; i < strDefine.Length; i++)
        {
            _strMap.Add((eDevInfo)i, tempJson[strDefine[i]].ToString());
        }
        if (_toRefresh != null)
            _toRefresh();
        else
            Debug.LogError("ToRefresh is null!");
    }

    public override string GetDevInfoByEnum(eDevInfo e)
    {
        if (_strMap.Count == 0)
            return null;
        else
            return _strMap[e];
    }

    public override string GetLanByEnum(eDevInfo e)
    {
        return "null";
    }
}
