/*
 * Moves the object's world position, euler rotation or local scale toward a target vector at
 * updateSpeed units per second, stepping in FixedUpdate. On reaching the target it either heads
 * back to the start value and ping-pongs, or snaps back to the start and repeats.
 */
using UnityEngine;

public class UpdateTransform : MonoBehaviour
{
    [SerializeField]
    private Vector3 targetVector3;
    [SerializeField]
    private UpdateType updateType;
    [SerializeField]
    private bool enableRevers;

    private Vector3 CurrentValue
    {
        get
        {
            switch (updateType)
            {
                case UpdateType.position:
                    return transform.position;

                case UpdateType.rotation:
                    return transform.eulerAngles;

                case UpdateType.scale:
                    return transform.localScale;

                default:
                    return Vector3.zero;
            }
        }
        set
        {
            switch (updateType)
            {
                case UpdateType.position:
                    transform.position = value;
                    break;

                case UpdateType.rotation:
                    transform.eulerAngles = value;
                    break;

                case UpdateType.scale:
                    transform.localScale = value;
                    break;
            }
        }
    }

    /// <summary>
    /// Read from the transform in Awake; the motion returns to this value.
    /// </summary>
    private Vector3 startValue;
    private Vector3 targetValue;
    [SerializeField]
    private float updateSpeed = 1.0f;

    private void Awake()
    {
        // eulerAngles reads back between 0 and 360, so a rotation target is taken into that range.
        if (updateType == UpdateType.rotation)
        {
            targetVector3 = new Vector3(Mathf.Repeat(targetVector3.x, 360f), Mathf.Repeat(targetVector3.y, 360f), Mathf.Repeat(targetVector3.z, 360f));
        }
        startValue = CurrentValue;
        targetValue = targetVector3;
    }

    private void FixedUpdate()
    {
        // Unity's Vector3 equality is approximate, so tiny float drift still counts as arrival.
        if (CurrentValue == targetValue)
        {
            if (enableRevers)
            {
                ChangeTarget();
            }
            else
            {
                // Without reversal the value snaps back to the start, and the step below moves it
                // off the start in the same call.
                CurrentValue = startValue;
            }
        }
        // Each step moves a straight-line distance in component space; e.g. a rotation target of
        // -90 becomes 270 in Awake, so from 0 the z angle climbs through 270 degrees instead of
        // turning 90 the other way. At speed 1, a position 3 units away takes 3 s.
        CurrentValue = Vector3.MoveTowards(CurrentValue, targetValue, updateSpeed * Time.deltaTime);
    }
    private void ChangeTarget()
    {
        // Toggles the target between the configured vector and the start value.
        if (targetValue == targetVector3)
        {
            targetValue = startValue;
        }
        else
        {
            targetValue = targetVector3;
        }
    }

    private enum UpdateType
    {
        position,
        rotation,
        scale
    }
}
