/// <summary>
/// An event exposes a read-only type string and a settable sender Object.
/// </summary>
public interface IEvent
{
    string type { get; }

    UnityEngine.Object sender { get; set; }
}
