/*
 * On Awake, shows one random style object and hides the others.
 */
using UnityEngine;

public class RandomTileStyle : MonoBehaviour
{
    public GameObject[] styles;

    private void Awake()
    {
        int ran = Random.Range(0, styles.Length);
        for (int i = 0; i < styles.Length; i++)
        {
            styles[i].SetActive(i == ran);
        }
    }
}
