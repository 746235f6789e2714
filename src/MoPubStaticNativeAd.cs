/*
 * Subclasses AbstractNativeAd without adding or overriding any members.
 */
using UnityEngine;

public class MoPubStaticNativeAd : AbstractNativeAd {

}
