/*
 * Moves the player between two linked portals and animates each portal's line alpha. A trigger
 * contact hides and freezes the player, waits for a time proportional to the distance between the
 * portals, then the target portal releases it at the same local offset, with its local velocity
 * mirrored in x and mapped into the target's frame. On arrival the target's CanTeleport is
 * cleared, and a looping coroutine re-arms it later, so the player isn't sent straight back. The
 * same loop fades the line out whenever no ActivatePortal call arrived since its previous pass.
 */
using System.Collections;
using UnityEngine;

public class Portal : MonoBehaviour
{
    /// <summary>
    /// These two flags guard against restarting the same fade: each is set when its fade starts and
    /// cleared when the opposite fade completes; a finished flash clears both.
    /// </summary>
    public bool ActivatedPortal { get; private set; }
    public bool DeactivatedPortal { get; private set; }

    [SerializeField]
    private float MaxAlphaLineSelected = 0.5f;
    [SerializeField]
    private float AlphaFlash = 1.0f;
    [SerializeField]
    private float FadeAlphaSpeed = 3.0f;
    [SerializeField]
    private float FadeSpeed = 1.0f;
    /// <summary>
    /// Seconds of travel per world unit of distance between the two portals; see Awake.
    /// </summary>
    [SerializeField]
    private float DellayMultiplier = 0.02f;

    [SerializeField]
    private Portal TargetPortal;
    [SerializeField]
    private LineRenderer Line;
    [SerializeField]
    private bool FastReload;

    private float DistanceToTargetTeleport;
    /// <summary>
    /// The running activate or deactivate fade; it is stopped before another one starts and set to
    /// null when one completes.
    /// </summary>
    public Coroutine PortalCoroutine;
    /// <summary>
    /// The line-alpha animation now running; every new fade stops it first, so two fades never
    /// write the line at once.
    /// </summary>
    private Coroutine FadeCoroutine;
    /// <summary>
    /// Set by each ActivatePortal call and cleared by the DeactivePortal loop on every pass; false
    /// at a pass means no call arrived since the previous one.
    /// </summary>
    private bool PortalIsActive;

    /// <summary>
    /// Cleared on the arriving portal in FinTeleport, so a player placed inside the target's
    /// trigger isn't sent straight back.
    /// </summary>
    private bool CanTeleport = true;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        var player = collision.gameObject.GetComponent<PlayerController>();
        if (player != null
            && CanTeleport)
        {
            StartTeleport(player);
            Singleton<SoundController>.Instance.PlayPortal();
        }
    }

    private void Awake()
    {
        // The loop runs for the portal's lifetime; its first pass finds PortalIsActive false and
        // fades the line out.
        StartCoroutine(DeactivePortal());
        // Portals 10 units apart with the default multiplier of 0.02 give a 0.2 s delay.
        // TargetPortal must be assigned, since it is read here.
        DistanceToTargetTeleport = Vector3.Distance(this.transform.position, TargetPortal.transform.position) * DellayMultiplier;
    }

    private void StartTeleport(PlayerController player)
    {
        // The contact point in this portal's local space; it is reused unchanged as the exit
        // offset at the target.
        Vector2 positionCollided = transform.InverseTransformPoint(player.transform.position);
        // This portal's own position maps to the local origin, so converting position plus
        // velocity yields the velocity as a local-space vector, scaled by this transform's scale.
        Vector2 playerVelocity = transform.InverseTransformPoint((Vector2)transform.position + player.PlayerRigidBody.velocity);

        // Reverses the local x component before the target maps it back to world space; e.g. local
        // (2, -1) becomes (-2, -1).
        playerVelocity.x *= -1.0f;

        // While in transit the player has no collider, gravity or velocity, and its object stays
        // inactive until FinTeleport turns it back on.
        player.PlayerCollider.enabled = false;
        player.PlayerRigidBody.gravityScale = 0.0f;
        player.PlayerRigidBody.velocity = new Vector2(0.0f, 0.0f);
        player.transform.position = TargetPortal.transform.position;
        Vector3 playerPosition = player.transform.position;
        // The z is forced to 1 here and again on arrival, keeping the player at a fixed depth
        // whatever the portals' z.
        playerPosition.z = 1.0f;
        player.transform.position = playerPosition;
        player.gameObject.SetActive(false);

        // The wait runs as a coroutine on this portal and then calls FinTeleport on the target;
        // deactivating this portal's GameObject in between would stop it and leave the player
        // hidden.
        StartCoroutine(TeleportedDellay(player, playerVelocity, positionCollided));
        if (FadeCoroutine != null) StopCoroutine(FadeCoroutine);
        // A flash: the line fades to AlphaFlash at FadeAlphaSpeed per second, then FadeLine itself
        // fades it back to zero.
        FadeCoroutine = StartCoroutine(FadeLine(AlphaFlash, FadeAlphaSpeed, true));

    }

    private IEnumerator TeleportedDellay(PlayerController player, Vector3 playerVelocity, Vector3 positionCollided)
    {
        yield return new WaitForSeconds(DistanceToTargetTeleport);
        TargetPortal.FinTeleport(player, playerVelocity, positionCollided);
    }

    public void FinTeleport(PlayerController player, Vector2 playerVelocity, Vector2 positionCollided)
    {
        if (FadeCoroutine != null) StopCoroutine(FadeCoroutine); 
        FadeCoroutine = StartCoroutine(FadeLine(AlphaFlash, FadeAlphaSpeed, true));

        CanTeleport = false;

        // Places the player at the same local offset it entered at, now in this portal's frame.
        player.transform.position = transform.TransformPoint(positionCollided);
        Vector3 playerPosition = player.transform.position;
        playerPosition.z = 1.0f;
        player.transform.position = playerPosition;
        // TransformPoint of the local vector, minus this portal's position, gives that vector
        // rotated and scaled into world space; e.g. with the portal rotated 90° about z and unit
        // scale, local (1, 0) becomes world (0, 1).
        playerVelocity = transform.TransformPoint(playerVelocity);
        playerVelocity -= (Vector2)transform.position;
        player.gameObject.SetActive(true);
        player.PlayerCollider.enabled = true;
        // Gravity goes back to a fixed 1, not to the value it had before entry.
        player.PlayerRigidBody.gravityScale = 1.0f;
        player.PlayerRigidBody.velocity = playerVelocity;
        // Fades out this portal and, through the mirrored call, its TargetPortal.
        DeactivatePortal();
    }

    /// <summary>
    /// One pass runs about every 0.5 s plus any reload wait. After an arrival, re-arming comes 0.05
    /// or 0.2 s after the next pass begins, so roughly 0.2 to 0.7 s later without FastReload.
    /// </summary>
    private IEnumerator DeactivePortal()
    {
        while (true)
        {
            if (PortalIsActive == false)
            {
                // The false argument fades only this portal and keeps the call from spreading to
                // the target.
                DeactivatePortal(false);
            }
            PortalIsActive = false;

            if (CanTeleport == false)
            {
                if (FastReload)
                {
                    yield return new WaitForSeconds(0.05f);
                }
                else
                {
                    yield return new WaitForSeconds(0.2f);
                }
                CanTeleport = true;
            }

            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// Callers must keep calling this more often than every 0.5 s to hold the highlight;
    /// PortalIsActive is refreshed even when the fade-in is already running or done.
    /// </summary>
    public void ActivatePortal(bool needActivateTargetPortal = true)
    {
        PortalIsActive = true;
        if (needActivateTargetPortal)
        {
            // Passing false keeps the two portals from calling each other back forever.
            TargetPortal.ActivatePortal(false);
        }
        if (ActivatedPortal)
        {
            return;
        }
        ActivatedPortal = true;

        if (PortalCoroutine != null)
        {
            StopCoroutine(PortalCoroutine);
        }
        PortalCoroutine = StartCoroutine(ActivatePortalCor());
    }
    /// <summary>
    /// Mirror of ActivatePortal without touching PortalIsActive; once a fade-out has run,
    /// DeactivatedPortal stays set and turns repeated calls from the loop into no-ops until an
    /// activation or a flash completes.
    /// </summary>
    public void DeactivatePortal(bool needActivateTargetPortal = true)
    {
        if (needActivateTargetPortal)
        {
            TargetPortal.DeactivatePortal(false);
        }
        if (DeactivatedPortal)
        {
            return;
        }
        DeactivatedPortal = true;
        if (PortalCoroutine != null)
        {
            StopCoroutine(PortalCoroutine);
        }
        PortalCoroutine = StartCoroutine(DeactivatePortalCor());
    }
    /// <summary>
    /// Yielding the started fade waits for it to finish before the flags change; clearing
    /// DeactivatedPortal then lets the next deactivation run.
    /// </summary>
    public IEnumerator ActivatePortalCor()
    {
        if (FadeCoroutine != null) StopCoroutine(FadeCoroutine);
        yield return FadeCoroutine = StartCoroutine(FadeLine(MaxAlphaLineSelected, FadeSpeed));
        PortalCoroutine = null;
        DeactivatedPortal = false;
    }
    /// <summary>
    /// Clearing ActivatedPortal after the fade completes lets the next activation run.
    /// </summary>
    public IEnumerator DeactivatePortalCor()
    {
        if (FadeCoroutine != null) StopCoroutine(FadeCoroutine);
        yield return FadeCoroutine = StartCoroutine(FadeLine(0.0f, FadeSpeed));
        PortalCoroutine = null;
        ActivatedPortal = false;
    }

    /// <summary>
    /// Steps only the line's start-colour alpha by fadetime per second until it equals endAlpha;
    /// MoveTowards lands exactly on the target, so the loop ends. E.g. 0 to 0.5 at speed 1 takes
    /// about 0.5 s.
    /// </summary>
    private IEnumerator FadeLine(float endAlpha, float fadetime, bool reverce = false)
    {
        Color currentColor = Line.startColor;
        while (currentColor.a != endAlpha)
        {
            yield return null;
            currentColor.a = Mathf.MoveTowards(currentColor.a, endAlpha, Time.deltaTime * fadetime);
            Line.startColor = currentColor;
        }
        // A flash chains a fade back to zero at the same speed and clears both guard flags, so the
        // next Activate or Deactivate call starts its fade again.
        if (reverce)
        {
            FadeCoroutine = StartCoroutine(FadeLine(0.0f, fadetime));
            ActivatedPortal = false;
            DeactivatedPortal = false;
        }
    }
}
