/*
 * Records each swing transform's starting world rotation and, while EnabledHorizontalSwing is on,
 * restores those rotations every physics step. This undoes any rotation they picked up since the
 * last step. The two arrays are matched by index, so Swings must not change length after Awake.
 */
using UnityEngine;

public class Swing : MonoBehaviour
{
    [SerializeField]
    private Transform[] Swings;
    [SerializeField]
    private bool EnabledHorizontalSwing = true;

    private Quaternion[] DeffaultAngles;

    private void Awake()
    {
        DeffaultAngles = new Quaternion[Swings.Length];
        for (int i = 0; i < Swings.Length; i++)
        {
            DeffaultAngles[i] = Swings[i].rotation;
        }
    }

    private void FixedUpdate()
    {
        if (EnabledHorizontalSwing)
        {
            for (int i = 0; i < Swings.Length; i++)
            {
                Swings[i].rotation = DeffaultAngles[i];
            }
        }
    }
}
