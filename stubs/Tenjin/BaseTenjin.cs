// Stand-in for the Tenjin SDK's BaseTenjin and AndroidTenjin: Init logs the key.
using UnityEngine;

public abstract class BaseTenjin : MonoBehaviour
{
    public abstract void Init(string apiKey);
    public abstract void Init(string apiKey, string secret);
}

public class AndroidTenjin : BaseTenjin
{
    public override void Init(string apiKey)
    {
        Debug.Log("Tenjin init " + apiKey);
    }

    public override void Init(string apiKey, string secret)
    {
        Debug.Log("Tenjin init " + apiKey + " with a secret");
    }
}
