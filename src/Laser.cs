/*
 * Each LateUpdate, when Updateble, optionally scrolls the line material's texture and redraws a
 * two-point LineRenderer. The line runs from this transform to where a 2D raycast from
 * RaycastStartPoint toward RaycastDirectionPoint ends. A hit on a collider tagged Player kills
 * that player if not already dead, and the hit point becomes the line end. Awake runs both steps
 * once, so the line is placed before the first frame.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
    [SerializeField]
    private bool EnabledUpdateMaterial = false;
    [SerializeField]
    private float UpdateMaterialSpeed = 2.0f;

    [SerializeField]
    private bool Updateble = true;
    [SerializeField]
    private Transform RaycastStartPoint;
    [SerializeField]
    private Transform RaycastDirectionPoint;
    [SerializeField]
    private LayerMask RayCastMask;
    [SerializeField]
    private float Distance = 20;
    [SerializeField]
    private float DistanceMultiplier = 1;

    private LineRenderer lineRenderer;

    private float gravity;
    private float angle;
    private Vector3 hitPoint;
    private Material material;
    private float currentOffsetX;

    private float GetZ
    {
        get
        {
            return transform.position.z + 0.5f;
        }
    }

    private void Awake()
    {
        lineRenderer = gameObject.GetComponent<LineRenderer>();
        material = lineRenderer.materials[0];
        UpadteMaterial();
        UpdateLaser();
    }

    void LateUpdate()
    {
        if (!Updateble)
        {
            return;
        }

        UpadteMaterial();

        UpdateLaser();
    }

    private void UpadteMaterial()
    {
        if (!EnabledUpdateMaterial)
        {
            return;
        }

        // Wrapping by 2 keeps the offset small, e.g. -1.03 becomes 0.97 before the next
        // subtraction.
        if (currentOffsetX <= -1f)
        {
            currentOffsetX += 2f;
        }
        currentOffsetX -= Time.deltaTime * UpdateMaterialSpeed;
        material.mainTextureOffset = new Vector2(currentOffsetX, 0);
    }

    private void UpdateLaser()
    {
        var start = transform.position;
        var end = GetRayCastPoint();
        // The hit point comes from a Vector2 with z 0, so z is overwritten to sit 0.5 beyond this
        // object's z.
        end.z = GetZ;

        lineRenderer.SetPosition(0, start);
        lineRenderer.SetPosition(1, end);
    }

    private Vector3 GetRayCastPoint()
    {
        RaycastHit2D hit = Physics2D.Raycast(RaycastStartPoint.position, RaycastDirectionPoint.position - RaycastStartPoint.position, Distance, RayCastMask);

        var dir = (RaycastDirectionPoint.position - RaycastStartPoint.position).normalized;

        if (hit.collider != null)
        {
            if (hit.collider.tag == "Player")
            {
                var player = hit.collider.GetComponent<PlayerController>();
                // Dead is only called while IsDead is false, so a beam resting on a dead player
                // does not call it every frame.
                if (!player.IsDead)
                {
                    player.Dead();
                }
            }

            return hit.point;
        }
        else
        {
            var endPointDistance = Distance * DistanceMultiplier;
            // With no hit, the end lies Distance times DistanceMultiplier from the start along the
            // direction; e.g. Distance 20, multiplier 1 puts it 20 units out, where the ray ends.
            return RaycastStartPoint.position + dir * endPointDistance;
        }
    }
}
