/*
 * Shows or hides its own GameObject to match the switch state.
 */
using UnityEngine;

public class SwitchGameObject : ISwith
{
    public override void ToggleSwitch(bool isOn)
    {
        gameObject.SetActive(isOn);
    }
}
