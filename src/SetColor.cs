/*
 * Colours its own GameObject once at Start, using TypeColor to pick which component to paint and
 * SelectedColor to pick the colour.
 */
using UnityEngine;
using UnityEngine.UI;
public class SetColor : MonoBehaviour {
    [SerializeField] private ColorEnum SelectedColor;
    [SerializeField] private ColorType TypeColor;
    private void Start() {
        // The matching component must exist on the object; an unlisted type leaves the object
        // unchanged.
        switch (TypeColor) {
            case ColorType.SpriteRenderer: GetComponent<SpriteRenderer>().SetColor(SelectedColor); break;
            case ColorType.Image: GetComponent<Image>().SetColor(SelectedColor); break;
            case ColorType.Text: GetComponent<Text>().SetColor(SelectedColor); break;
            case ColorType.Camera: GetComponent<Camera>().SetColor(SelectedColor); break;
            case ColorType.Particle: GetComponent<ParticleSystem>().SetColor(SelectedColor); break;
        }
    }
}
