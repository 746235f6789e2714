// Stand-in for MoPub's AbstractNativeAd: the base of a native ad behaviour, empty here.
using UnityEngine;

public abstract class AbstractNativeAd : MonoBehaviour
{
}
