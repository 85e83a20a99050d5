/*
 * Holds a puff Transform reference assigned in the inspector, with no behaviour of its own.
 */
using UnityEngine;

public class BoulderPuff : MonoBehaviour 
{
    public Transform puff;

}
