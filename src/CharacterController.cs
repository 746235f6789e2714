/*
 * Holds only an Inspector reference to a rotator object and has no behaviour of its own.
 */
using UnityEngine;

public class CharacterController : MonoBehaviour {

    public GameObject rotator;
}
