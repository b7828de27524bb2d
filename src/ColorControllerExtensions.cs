/*
 * Extension methods that paint an image, text, camera background, sprite or particle start colour
 * with the active preset colour, read through the ColorController singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public static class ColorControllerExtensions {
    public static void SetColor(this Image obj, ColorEnum color) {
        obj.color = ColorController.Instance.GetColor(color);
    }

    public static void SetColor(this Text obj, ColorEnum color) {
        obj.color = ColorController.Instance.GetColor(color);
    }

    public static void SetColor(this Camera obj, ColorEnum color) {
        obj.backgroundColor = ColorController.Instance.GetColor(color);
    }

    public static void SetColor(this SpriteRenderer obj, ColorEnum color) {
        obj.color = ColorController.Instance.GetColor(color);
    }
    public static void SetColor(this ParticleSystem obj, ColorEnum color) {
        // startColor only affects particles emitted after this call.
        obj.startColor = ColorController.Instance.GetColor(color);
    }
}
