/*
 * Swaps between two toggle visuals: both are switched off, then only the one matching the
 * requested state is switched on, so exactly one shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleButtonHelper : MonoBehaviour
{
    public GameObject activeToggle;
    public GameObject inactiveToggle;

    public void setActiveState(bool active)
    {
        activeToggle.SetActive(false);
        inactiveToggle.SetActive(false);

        if (active)
        {
            activeToggle.SetActive(true);
        }
        else
        {
            inactiveToggle.SetActive(true);
        }
    }
}
