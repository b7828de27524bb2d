/*
 * Rotates this object about the z axis from StartAngle to EndAngle over TimeLap seconds, over and
 * over, with an optional pause before each sweep. With Revers the next sweep runs back the other
 * way; without it, each sweep starts again from StartAngle, snapping back. The loop restarts on
 * every enable and stops on disable.
 */
using System.Collections;
using UnityEngine;
using System;

public class SetRotation : MonoBehaviour
{
    [SerializeField]
    private float TimeLap;
    [SerializeField]
    private float StartAngle;
    [SerializeField]
    private float EndAngle;
    [SerializeField]
    private EasingFunctions.Easing Function;
    [SerializeField]
    private bool Dellaying;
    [SerializeField]
    private float DellayInPoint;
    [SerializeField]
    private bool Revers;
    [SerializeField]
    private bool UsedRealTime;

    /// <summary>
    /// Set in OnEnable before the loop starts; unscaled time keeps it rotating while Time.timeScale
    /// is 0.
    /// </summary>
    Func<float> DeltaTime;

    void Awake()
    {
        Rigidbody2D rig = GetComponent<Rigidbody2D>();
        rig = null;
        if (rig)
        {
            rig = gameObject.AddComponent<Rigidbody2D>();
            rig.isKinematic = true;
            rig.interpolation = RigidbodyInterpolation2D.Interpolate;
        }
    }

    IEnumerator UpdateRotation()
    {
        float currentAngle = StartAngle;
        float targetAngle = EndAngle;

        while (true)
        {
            if (Dellaying)
            {
                float timer = 0.0f;
                while (timer != DellayInPoint)
                {
                    timer = Mathf.MoveTowards(timer, DellayInPoint, DeltaTime());
                    yield return null;
                }
            }

            yield return RotateToAngle(currentAngle, targetAngle);
            // Swapping the pair makes sweeps alternate, e.g. 0→90, 90→0, 0→90.
            if (Revers)
            {
                float temp = currentAngle;
                currentAngle = targetAngle;
                targetAngle = temp;
            }
        }
    }

    IEnumerator RotateToAngle(float currentAngle, float targetAngle)
    {
        float timer = 0.0f;
        // MoveTowards reaches TimeLap exactly, which ends the sweep; a TimeLap of 0 skips it.
        while (timer != TimeLap)
        {
            timer = Mathf.MoveTowards(timer, TimeLap, DeltaTime());
            float angle = EasingFunctions.FunctionABS(Function, timer, currentAngle, targetAngle, TimeLap);
            // The eased value is used as degrees about the z axis.
            transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            yield return null;
        }
    }

    void OnEnable()
    {
        if (UsedRealTime)
            DeltaTime = () => { return Time.unscaledDeltaTime; };
        else
            DeltaTime = () => { return Time.deltaTime; };

        // Resets to StartAngle so a re-enabled object starts its first sweep from there.
        transform.rotation = Quaternion.AngleAxis(StartAngle, Vector3.forward);
        StartCoroutine(UpdateRotation());
    }

    void OnDisable()
    {
        // Stops the loop, so enabling again doesn't leave two loops driving the rotation.
        StopAllCoroutines();
    }
}
