/*
 * Each physics step copies the target's world position, z included, onto this object.
 */
using UnityEngine;

public class SetTargetPosition : MonoBehaviour
{
    [SerializeField]
    private Transform TargetTransform;

    public void FixedUpdate()
    {
        transform.position = TargetTransform.position;
    }
}
