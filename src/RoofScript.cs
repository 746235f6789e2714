/*
 * Exposes a scaler object reference for assignment in the inspector.
 */
using UnityEngine;

public class RoofScript : MonoBehaviour
{
    public GameObject scaler;
}
