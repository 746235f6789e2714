/*
 * Hides both the iOS and Android content of the skip-wall button, then shows the one matching the
 * platform, so any other platform shows neither.
 */
using UnityEngine;

public class SkipWallButtonScript : MonoBehaviour
{
    public GameObject iosContent;
    public GameObject androidContent;

    void Start()
    {
        iosContent.SetActive(false);
        androidContent.SetActive(false);

        if (Var.IsIos())
        {
            iosContent.SetActive(true);
        }
        else if (Var.IsAndroid())
        {
            androidContent.SetActive(true);
        }
    }
}
