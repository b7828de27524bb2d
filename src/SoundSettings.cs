using UnityEngine;

/// <summary>
/// The clips SoundController plays; Music holds the tracks it picks from at random.
/// </summary>
[CreateAssetMenu(fileName = "SoundSettings", menuName = "Scriptable Object/SoundSettings")]
public class SoundSettings : ScriptableObject
{
    public AudioClip Click;
    public AudioClip Jump;
    public AudioClip Collision;
    public AudioClip DeadSound;
    public AudioClip BackButton;
    public AudioClip Portal;
    public AudioClip Switch;
    public AudioClip Star;

    public AudioClip[] Music;
}
