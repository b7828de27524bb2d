/*
 * Turns the motors of hinge and slider joints on this object and its children on or off with the
 * switch state; other joint types are collected but left as they are.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwitchMotorEnable : ISwith
{
    private List<Joint2D> Joints = new List<Joint2D>();

    private void Start()
    {
        // Fills the list once, at Start; joints added later aren't picked up.
        GetComponentsInChildren(Joints);
    }

    public override void ToggleSwitch(bool isOn)
    {
        for (int i = 0; i < Joints.Count; i++)
        {
            if (Joints[i] is HingeJoint2D)
            {
                (Joints[i] as HingeJoint2D).useMotor = isOn;
            }
            if (Joints[i] is SliderJoint2D)
            {
                (Joints[i] as SliderJoint2D).useMotor = isOn;
            }
        }
    }
}
