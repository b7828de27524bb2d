/*
 * Base for components a Switch drives through ToggleSwitch with an on/off state.
 */
using UnityEngine;

public abstract class ISwith : MonoBehaviour
{
    public abstract void ToggleSwitch(bool isOn);
}
