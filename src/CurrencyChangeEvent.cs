/*
 * Event for a currency change, naming which currency changed and a value.
 */
using UnityEngine;

public class CurrencyChangeEvent : BaseEvent
{
    public static string EVENT_NAME = "currentChange";

    public ItemType currencyType;
    public float value;

    public CurrencyChangeEvent(Object _sender)
    {
        sender = _sender;
    }
}
