/*
 * Holds only a public maxSpeed value and has no behaviour.
 */
using UnityEngine;

public class EdyTargetFollow : MonoBehaviour
{
    public float maxSpeed;
}
