/*
 * Draws a predicted throw arc on the attached LineRenderer from the aim vector and power held by
 * InputController. Each frame, Update moves the angle toward the aim and rebuilds the positions.
 * The CustomUpdate coroutine, started on enable, raycasts along the points every CustomUpdateTime
 * realtime seconds and stores the first hit segment in collidedIndex. CreateLine uses that index
 * to flatten the line past the hit. A hit on the portal layer activates that portal.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LineTrajectory : MonoBehaviour
{
    [SerializeField] LayerMask ModifyGravityLayer;
    [SerializeField] LayerMask PortalLayer;
    [SerializeField] LayerMask IgnoreLayer;
    [SerializeField] bool EnabledUpdate = true;
    [SerializeField] float speedMultiplier = 1f;
    [SerializeField] float lerpUpdate = 4f;
    [SerializeField] float UpdateMaterialSpeed = 2f;
    [SerializeField] float CustomUpdateTime = 0.1f;

    LineRenderer lineRenderer;

    GameObject Player
    {
        get { return Singleton<InputController>.Instance.Player; }
    }

    PlayerController PlayerController
    {
        get { return Singleton<InputController>.Instance.PlayerController; }
    }

    Vector3 VelocityPoint
    {
        get { return Singleton<InputController>.Instance.VelocityPoint; }
    }

    float Speed
    {
        get { return Singleton<InputController>.Instance.PowerValue * speedMultiplier; }
    }

    Material material;
    float currentOffsetX;
    List<Vector3> Points = new List<Vector3>();
    float gravity;

    private void Awake()
    {
        lineRenderer = gameObject.GetComponent<LineRenderer>();
        // Sum of the world gravity's y component and the player's Rigidbody2D mass; gravity.y
        // -9.81 with mass 1 gives -8.81.
        gravity = Physics2D.gravity.y + Player.GetComponent<Rigidbody2D>().mass;
        material = lineRenderer.materials[0];
        // Points gets one entry per line position present at Awake, and CreateLine indexes it up
        // to positionCount, so that count must not grow later.
        for (int i = 0; i < lineRenderer.positionCount; i++)
        {
            Points.Add(new Vector3());
        }
    }

    float angle;
    private void Start()
    {

    }

    private void Update()
    {
        if (VelocityPoint == Vector3.zero)
        {
            return;
        }
        // Moves the angle, in radians, lerpUpdate*deltaTime of the remaining way to the aim
        // direction: 4 * 0.016 = 0.064 per frame at about 60 fps.
        angle = Mathf.Lerp(angle, Mathf.Atan2(VelocityPoint.y, VelocityPoint.x), lerpUpdate * Time.deltaTime);
        CreateLine(transform.position, Speed, angle);
    }

    public void CreateLine(Vector3 startPos, float speed, float angle)
    {
        int lineSegments = lineRenderer.positionCount;
        Vector3 saveModifyPoint = Vector3.zero;
        for (int i = 0; i < lineSegments; i++)
        {
            // Point i samples the arc at t = i*0.1. With speed 10, angle 0 and gravity -8.81,
            // point 10 lands at (10, -4.405).
            float t = i * 0.1f;
            Vector3 futurePositions = new Vector3(
                    x: t * speed * Mathf.Cos(angle),
                    y: t * speed * Mathf.Sin(angle) + gravity * t * t / 2f,
                    z: 0);
            // Points keeps the unclipped arc so the raycasts still see the whole path; drawn
            // positions after collidedIndex all repeat the last point before the hit.
            Points[i] = futurePositions;
            if (i <= collidedIndex)
            {
                saveModifyPoint = futurePositions;
            }
            else
            {
                futurePositions = saveModifyPoint;
            }
            lineRenderer.SetPosition(i, startPos + futurePositions);
        }
        var currentColor = PlayerController.PlayerColor;
        currentColor.a = 1;
        lineRenderer.startColor = currentColor;

        // Keeps the scrolling texture offset near the range -1 to 0 while it steps back by
        // deltaTime*UpdateMaterialSpeed.
        if (currentOffsetX <= -1)
        {
            currentOffsetX += 1;
        }
        currentOffsetX += -Time.deltaTime * UpdateMaterialSpeed;
        material.mainTextureOffset = new Vector2(currentOffsetX, 0);
    }

    Portal collidedPortal;
    int collidedIndex;
    private Coroutine CustomUpdateCoroutine;
    private IEnumerator CustomUpdate()
    {
        while (true)
        {
            bool collided = false;
            for (int i = 1; i < Points.Count && !collided; i++)
            {
                Vector2 startPos = transform.position + Points[i - 1];
                Vector2 finalPos = transform.position + Points[i];
                // Casts a ray of length 1 from each point toward the next; the first hit outside
                // the ignore layer ends the scan.
                RaycastHit2D hit = Physics2D.Raycast(startPos, finalPos - startPos, 1);
                if(hit.collider != null)
                {
                    // Builds a one-layer mask from the hit object's layer, so it equals
                    // IgnoreLayer or PortalLayer only when that mask holds just that layer.
                    int layerMask = LayerMask.GetMask(LayerMask.LayerToName(hit.collider.gameObject.layer));
                    if (layerMask == IgnoreLayer.value)
                    {
                        continue;
                    }
                    if(layerMask == PortalLayer.value && EnabledUpdate)
                    {
                        collidedPortal = hit.collider.GetComponent<Portal>();
                        if (collidedPortal != null)
                        {
                            collidedPortal.ActivatePortal(true);
                        }
                    }
                    else if(collidedPortal != null)
                    {
                        collidedPortal.DeactivatePortal(true);
                    }
                    collided = true;
                    collidedIndex = i;
                }
            }

            // The hit index is held through the wait, then reset to Points.Count (no clipping) and
            // recomputed at once on the next pass.
            yield return new WaitForSecondsRealtime(CustomUpdateTime);
            collidedIndex = Points.Count;

        }
    }

    private void OnEnable()
    {
        CustomUpdateCoroutine = StartCoroutine(CustomUpdate());
        
        if (lineRenderer != null)
        {
            var currentColor = PlayerController.PlayerColor;
            currentColor.a = 0;
            lineRenderer.startColor = currentColor;
            lineRenderer.endColor = currentColor;
        }
    }

    private void OnDisable()
    {
        StopCoroutine(CustomUpdateCoroutine);
    }
}
