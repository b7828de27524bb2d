/*
 * Moves this object along a list of 2D points, one leg after another, forever. Each leg can wait
 * first, then eases from one point to the next over TimeLap seconds, using scaled or unscaled
 * time. At the ends of the list it either turns back or starts again from the first point. The z
 * coordinate keeps the value it had at Start.
 */
using System.Collections;
using UnityEngine;
using System;

public class SetPosition : MonoBehaviour
{
    [SerializeField]
    private bool LocalSpace;
    [SerializeField]
    private Vector2[] Points;
    [SerializeField]
    private int StartIndex;
    [SerializeField]
    private float TimeLap;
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

    private float StartZ;
    /// <summary>
    /// Chosen in Start; unscaled time keeps the motion going while Time.timeScale is 0.
    /// </summary>
    Func<float> DeltaTime;

    private Vector2 Position
    {
        get
        {
            if (LocalSpace)
                return transform.localPosition;
            else
                return transform.position;
        }
        set
        {
            if (LocalSpace)
                transform.localPosition = new Vector3(value.x, value.y, StartZ);
            else
                transform.position = new Vector3(value.x, value.y, StartZ);
        }
    }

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

    void Start()
    {
        if (UsedRealTime)
            DeltaTime = () => { return Time.unscaledDeltaTime; };
        else
            DeltaTime = () => { return Time.deltaTime; };

        // Captured before the loop starts, since the Position setter writes it back every frame.
        StartZ = LocalSpace ? transform.localPosition.z : transform.position.z;
        StartCoroutine(UpdatePosition());
    }

    IEnumerator UpdatePosition()
    {
        // StartIndex must be at most Points.Length - 2, or the first leg reads past the end of
        // Points.
        int nextIndex = StartIndex + 1;
        int currentIndex = StartIndex;
        int maxIndex = Points.Length - 1;
        int pointDirection = 1;

        while (true)
        {
            if (Dellaying)
            {
                float timer = 0.0f;
                // MoveTowards lands exactly on DellayInPoint, which ends the wait; a delay of 0
                // skips it.
                while (timer != DellayInPoint)
                {
                    timer = Mathf.MoveTowards(timer, DellayInPoint, DeltaTime());
                    yield return null;
                }
            }

            yield return MoveToPosition(Points[currentIndex], Points[nextIndex], 0f);
            // Trace with 3 points and Revers: legs 0→1 and 1→2, then the direction flips for 2→1
            // and 1→0, and flips again at 0. Without Revers the third leg is 0→1 again, so the
            // object snaps from Points[2] back to Points[0].
            if (nextIndex >= Points.Length - 1 || nextIndex <= 0)
            {
                if (Revers)
                {
                    pointDirection *= -1;
                    currentIndex = nextIndex;
                    nextIndex += pointDirection;
                }
                else
                {
                    nextIndex = 1;
                    currentIndex = 0;
                }
            }
            else
            {
                currentIndex = nextIndex;
                nextIndex += pointDirection;
            }
        }
    }

    IEnumerator MoveToPosition(Vector2 startPos, Vector2 targetPos, float time = 0f)
    {
        float timer = 0.0f;
        // TimeLap is the leg duration in seconds; with 0 the body never runs and the object stays
        // where it is.
        while (timer != TimeLap)
        {
            timer = Mathf.MoveTowards(timer, TimeLap, DeltaTime());
            // The easing is evaluated at elapsed time out of TimeLap, and the last frame uses
            // timer equal to TimeLap.
            Position = EasingFunctions.Function(Function, timer, startPos, targetPos, TimeLap);
            yield return null;
        }
    }
}
