/*
 * Base for device-info holders: subclasses fill _strMap by eDevInfo, and BindEvent keeps one
 * callback, replacing any earlier one, to run after each refresh.
 */
using System.Collections.Generic;
using System;

public abstract class BaseDevData {
    protected Dictionary<eDevInfo, string> _strMap = new Dictionary<eDevInfo, string>();
    protected string[] strDefine = new string[] { "language", "country", "dev" };
    protected Action _toRefresh;
    public void BindEvent(Action e)
    {
        _toRefresh = e;
    }
    public abstract string GetDevInfoByEnum(eDevInfo e);
    
    public abstract string GetLanByEnum(eDevInfo e);
}
