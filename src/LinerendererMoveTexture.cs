/*
 * Scrolls the first material's texture offset every physics step, adding 1 to X once it reaches
 * -1.
 */
using UnityEngine;

public class LinerendererMoveTexture : MonoBehaviour
{
    [SerializeField]
    private float UpdateMaterialSpeed = 2;
    [SerializeField]
    bool HorizontalToo;
    [SerializeField]
    bool EnableReversVertical;

    private Material material;
    private float currentOffsetX;
    private LineRenderer lineRenderer;

    // Use this for initialization
    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        material = lineRenderer.materials[0];
    }

    void FixedUpdate()
    {
        if (currentOffsetX <= -1f)
        {
            currentOffsetX++;
        }
        currentOffsetX -= Time.deltaTime * UpdateMaterialSpeed;
        // With HorizontalToo off, Y stays 0; otherwise X -0.3 gives Y -0.3, or 0.3 when reversed.
        material.mainTextureOffset = new Vector2(currentOffsetX, HorizontalToo ? EnableReversVertical ? -currentOffsetX : currentOffsetX : 0);
    }
}
