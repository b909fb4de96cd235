/*
 * Holds device info sent on the REFRESH_INFO event as a comma-separated string. It stores each
 * field under the eDevInfo value of its position, then runs the bound refresh callback.
 */
using UnityEngine;
using System;

public class IOSCommonData : BaseDevData
{
    public IOSCommonData()
    {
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
        string devInfo = (string)eventWithParams.paras[0];
        // A field's position becomes its key, so "a,b,c" gives keys 0, 1 and 2.
        string[] strs = devInfo.Split(',');
        for (int i = 0; i < strs.Length; i++)
        {
            _strMap.Add((eDevInfo)i, strs[i]);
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
        string temp = string.Empty;
        // On a missing key TryGetValue sets temp to null, so callers get null both before any
        // refresh and for unknown keys.
        if (!_strMap.TryGetValue(e, out temp))
            Debug.Log("key is not exist!");
        return temp;
    }

    public override string GetLanByEnum(eDevInfo e)
    {
        string temp = GetDevInfoByEnum(e);
        Debug.Log("GetLanByEnum --- cur lan .... load ios lan  == " + temp);
        return temp;
    }
}
