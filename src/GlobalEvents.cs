/*
 * Routes named events to listeners. bindEventListener adds or removes a callback under a type
 * string, dispatchEvent calls that type's callbacks in the order they were added, and
 * GlobalEvents.It creates one shared dispatcher on first use.
 */
using System;
using System.Collections.Generic;

public class HEvent
{
    public string type;

    public HEvent(string type)
    {
        this.type = type;
    }
}

public class HEventWithParams : HEvent
{
    public object[] paras;

    public HEventWithParams(string type, object[] paras) : base(type)
    {
        this.paras = paras;
    }
}

public class HEventDispatcher
{
    private Dictionary<string, List<Action<HEvent>>> m_listeners = new Dictionary<string, List<Action<HEvent>>>();

    public void bindEventListener(bool add, string type, Action<HEvent> listener)
    {
        // Unbinding an unknown type leaves an empty list behind; adding the same callback twice
        // makes it run twice per dispatch.
        if (!m_listeners.ContainsKey(type))
            m_listeners[type] = new List<Action<HEvent>>();
        if (add)
            m_listeners[type].Add(listener);
        else
            m_listeners[type].Remove(listener);
    }

    public void dispatchEvent(HEvent evt)
    {
        if (m_listeners.ContainsKey(evt.type))
            foreach (Action<HEvent> listener in m_listeners[evt.type].ToArray())
                listener(evt);
    }
}

/// <summary>
/// 全局事件
/// </summary>
public class GlobalEvents
{
    private static GlobalEvents m_it;
    public HEventDispatcher events = new HEventDispatcher();

    public static GlobalEvents It
    {
        get
        {
            if (m_it == null)
                m_it = new GlobalEvents();
            return m_it;
        }
    }
}
