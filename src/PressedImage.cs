/*
 * Shows a circular progress fill. UpdateProcent stops any coroutine stored in AnimationCor and
 * sets the Image's fill directly, and disabling the object also stops that coroutine.
 */
using UnityEngine;
using UnityEngine.UI;

public class PressedImage : MonoBehaviour
{
    [SerializeField]
    private Image CircleProcent;

    private Image image;

    private Coroutine AnimationCor;


    private void Awake()
    {
        image = CircleProcent.GetComponent<Image>();
    }

    public void UpdateProcent(float value)
    {
        if (AnimationCor != null)
        {
            StopCoroutine(AnimationCor);
            AnimationCor = null;
        }

        // Image clamps fillAmount to 0..1.
        image.fillAmount = value;
    }

    private void OnDisable()
    {
        if (AnimationCor != null)
        {
            StopCoroutine(AnimationCor);
            AnimationCor = null;
        }
    }
}
