/*
 * Static publish/subscribe hub: callbacks sit in lists keyed by event name, and DispatchEvent
 * calls them in the order added. The state is global for the whole run, so listeners must be
 * removed, as CurrencyBinding does in OnDisable.
 */
using System.Collections.Generic;
using UnityEngine;

public class EventDispatcher
{
    private static Dictionary<string, List<System.Action<IEvent>>> eventPools = new Dictionary<string, List<System.Action<IEvent>>>();

    /// <summary>
    /// 添加事件监听
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="callback"></param>
    public static void AddEventListener(string eventType, System.Action<IEvent> callback)
    {
        if(!eventPools.ContainsKey(eventType))
            eventPools.Add(eventType, new List<System.Action<IEvent>>());
        // The same callback can be added twice and then runs twice per dispatch.
        eventPools[eventType].Add(callback);
    }

    /// <summary>
    /// 移除事件监听
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="callback"></param>
    public static void RemoveEventListener(string eventType, System.Action<IEvent> callback)
    {
        // Names that were never registered are ignored; List.Remove drops only the first matching
        // entry.
        if(eventPools.ContainsKey(eventType))
            eventPools[eventType].Remove(callback);
    }

    /// <summary>
    /// 触发事件
    /// </summary>
    /// <param name="eventType"></param>
    /// <param name="baseEvent"></param>
    public static void DispatchEvent(string eventType, IEvent baseEvent)
    {
        if(eventPools.ContainsKey(eventType))
        {
            // Count is re-read each pass, so a listener added during dispatch also runs.
            for(int i = 0; i < eventPools[eventType].Count; i++)
            {
                eventPools[eventType][i](baseEvent);
            }
        }
    }
}
