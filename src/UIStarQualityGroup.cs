/*
 * Shows a star rating by toggling a fixed set of star objects.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[System.Serializable]
public class UIStarQualityGroup : MonoBehaviour
{
    [UniName("星星")]
    public GameObject[] stars;
    /// <summary>
    /// 星级
    /// </summary>
    /// <param name="quality">1-4</param>
    public void SetQuality(int quality)
    {
        // Turns on the first quality stars and turns off the rest. Quality 3 with four stars shows
        // three; 0 or less shows none; a value above the array length shows all of them.
        for (int i = 0; i < stars.Length; i++)
        {
            if (i < quality)
            {
                stars[i].SetActive(true);
            }
            else
            {
                stars[i].SetActive(false);
            }
        }
    }
}
