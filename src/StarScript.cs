/*
 * Shows exactly one of a star's two child objects: refreshState switches both off, then switches
 * on the one that matches the flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class StarScript : MonoBehaviour
{
    public int index;
    public GameObject activeState;
    public GameObject inactiveState;
    public void refreshState(bool active)
    {
        activeState.SetActive(false);
        inactiveState.SetActive(false);

        if (active)
        {
            activeState.SetActive(true);
        }
        else
        {
            inactiveState.SetActive(true);
        }
    }
}
