/*
 * Sets the direction of each hinge motor on this object and its children from the switch state: on
 * makes the speed positive, off makes it negative, keeping its size.
 */
using UnityEngine;

public class SwitchMotorRevers : ISwith
{
    private System.Collections.Generic.List<HingeJoint2D> Joints = new System.Collections.Generic.List<HingeJoint2D>();

    private void Start()
    {
        GetComponentsInChildren(Joints);
    }
    public override void ToggleSwitch(bool isOn)
    {
        for (int i = 0; i < Joints.Count; i++)
        {
            JointMotor2D motor = Joints[i].motor;
            if (isOn && motor.motorSpeed < 0f)
            {
                motor.motorSpeed *= -1f;
            }
            if (!isOn && motor.motorSpeed > 0f)
            {
                motor.motorSpeed *= -1f;
            }
            // JointMotor2D is a struct, so the changed copy must be written back; e.g. -30 becomes
            // 30 when on, and 0 stays 0.
            Joints[i].motor = motor;
        }
    }
}
