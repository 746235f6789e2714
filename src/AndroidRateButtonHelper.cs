/*
 * Shows exactly one of the two state objects: the active one when the flag is true, the inactive
 * one otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class AndroidRateButtonHelper : MonoBehaviour {

    public GameObject activeState;
    public GameObject inactiveState;

    public void refreshState(bool active)
    {
        activeState.SetActive (false);
        inactiveState.SetActive (false);

        if(active)
        {
            activeState.SetActive (true);
        } else
        {
            inactiveState.SetActive (true);
        }
    }

}
