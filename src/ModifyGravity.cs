/*
 * Holds public horizontal and vertical gravity values; it has no behavior.
 */
using UnityEngine;

public class ModifyGravity : MonoBehaviour
{
    public float HorizontalGravity;
    public float VerticalGravity;
}
