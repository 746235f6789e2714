/*
 * Base event carrying a sender object; type reads the static EVENT_NAME.
 */
using UnityEngine;

public class BaseEvent : IEvent
{
    public static string EVENT_NAME;
    public string type
    {
        get
        {
            return EVENT_NAME;
        }
    }

    public UnityEngine.Object sender { get; set; }
}
