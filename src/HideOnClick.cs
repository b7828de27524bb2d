/*
 * Deactivates its own GameObject whenever a pointer click lands on it.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HideOnClick : MonoBehaviour, IPointerClickHandler {

    public void OnPointerClick(PointerEventData eventData)
    {
        gameObject.SetActive(false);
    }
}
