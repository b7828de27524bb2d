/*
 * Plays the star sound through the SoundController singleton when PlayStarSound is called.
 */
using UnityEngine;

public class PlaySound : MonoBehaviour {

    public void PlayStarSound()
    {
        Singleton<SoundController>.Instance.PlayStar();
    }
}
