/*
 * Each enable spins this object Angle degrees around Z every UpdateTime unscaled seconds, so it
 * turns even at time scale zero; 36 degrees completes a turn in ten steps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Loading : MonoBehaviour
{
    [SerializeField] private float UpdateTime = 0.5f;
    [SerializeField] private float Angle = 36;
    private void OnEnable()
    {
        StartCoroutine(UpdateLoading());
    }
    IEnumerator UpdateLoading()
    {
        while (gameObject.activeInHierarchy)
        {
            yield return new WaitForSecondsRealtime(UpdateTime);
            transform.rotation = transform.rotation * Quaternion.AngleAxis(Angle, Vector3.forward);
        }
    }
}
