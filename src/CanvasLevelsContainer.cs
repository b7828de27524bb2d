/*
 * Scrolls the main camera sideways across the level map. A drag moves the camera directly and
 * leaves a velocity behind. On each frame with no touches, Update applies that velocity and damps
 * it, and pushes back by 0.1 when the camera passes x 0 or the last level's x.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class CanvasLevelsContainer : MonoBehaviour, IDragHandler, IEndDragHandler
{
    private Transform CamTrans => Camera.main.transform;

    [SerializeField]
    private LevelsUI LevelsUI;

    [SerializeField]
    private float ScrollMultiplier = 0.01f;

    [SerializeField]
    private float ScrollDamp = 1f;

    private float currentScroll = 0f;

    private void Update()
    {
        if (Input.touchCount > 0 || LevelsUI.LastLevelPos == null)
            return;

        if (CamTrans.position.x < 0f)
        {
            currentScroll = 0.1f;
        }
        else if (CamTrans.position.x > LevelsUI.LastLevelPos.transform.position.x)
        {
            currentScroll = -0.1f;
        }


        CamTrans.position += new Vector3(currentScroll, 0f, 0f);
        // With ScrollDamp 1 the step is at least 1, so a leftover scroll such as 0.3 reaches zero
        // on the next frame.
        currentScroll = Mathf.MoveTowards(currentScroll, 0f, Mathf.Max(currentScroll, 1f) * ScrollDamp);
    }

    public void OnDrag(PointerEventData eventData)
    {
        CamTrans.position += new Vector3(-eventData.delta.x * ScrollMultiplier, 0f, 0f);
        currentScroll = -eventData.delta.x * ScrollMultiplier;
    }

    public void OnEndDrag(PointerEventData eventData) { }

}
