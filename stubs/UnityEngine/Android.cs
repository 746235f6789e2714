// Stand-in for Unity's AndroidJavaObject/AndroidJavaClass: UnityPlayer's currentActivity plays the phone's activity and its ad network; calls are logged, a shown video is reported watched on the next frame.
namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Debug.Log($"[Android] {methodName}({string.Join(", ", args)})");
            if (methodName == "ShowVideoAd")
            {
                Engine.Later(() => GameObject.Find("SDKManager")?.SendMessage("OnVideoReward", "true"));
            }
        }

        public FieldType GetStatic<FieldType>(string fieldName)
        {
            if (className == "com.unity3d.player.UnityPlayer" && fieldName == "currentActivity" && typeof(FieldType) == typeof(AndroidJavaObject))
            {
                return (FieldType)(object)new AndroidJavaObject("android.app.Activity");
            }
            return default;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
