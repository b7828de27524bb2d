/*
 * Drives a 2D player body through its whole run: an intro rise-and-rotate, collision handling by
 * layer, recoloring platforms as checkpoints, shattering into shards on death, respawning, and a
 * countdown followed by a scripted exit on the finish platform. Collision callbacks start
 * CheckCollision, which sorts the other object by comparing a single-layer mask built from its
 * layer against the serialized LayerMasks with ==, so each mask field only matches when it holds
 * exactly that one layer. Claiming a platform stores a SaveTransform, and Reanimate later restores
 * parent, rotation and color from it. Dead and Reanimate share IsDead, ShardsDefPositions and
 * GameOverCoroutine: Dead records shard offsets before scattering them, and Reanimate puts them
 * back only when the player was dead.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    [SerializeField] LayerMask NeedTouchedLayer;
    [SerializeField] LayerMask HiddenPlatformLayer;
    [SerializeField] LayerMask DontTouchLayer;
    [SerializeField] LayerMask LaserLauer;
    [SerializeField] LayerMask StartPlatformLayer;
    [SerializeField] LayerMask FinishPlatformLayer;

    /// <summary>
    /// Read only by PlayerOnGround through IsTouching, so its layer and normal settings decide what
    /// counts as ground.
    /// </summary>
    [SerializeField] ContactFilter2D contactFilter;
    /// <summary>
    /// Every shard needs a Rigidbody2D, because Dead and Reanimate fetch one from it. Its local
    /// position also sets its burst direction in Dead.
    /// </summary>
    [SerializeField] Transform[] Shards;

    [Header("Animation")]
    [SerializeField] EasingFunctions.Easing functionPosition;
    [SerializeField] EasingFunctions.Easing functionRotation;

    [Header("Flash")]
    [SerializeField] SpriteRenderer FlashSprite;
    /// <summary>
    /// Durations in seconds. CollisionFlash loops until its timer equals these values, which works
    /// because Mathf.MoveTowards clamps exactly onto the target.
    /// </summary>
    [SerializeField] float FlashImageFadeInTime = 0.1f;
    [SerializeField] float FlashImageFadeOutTime = 0.5f;

    /// <summary>
    /// Null until CheckCollision claims the first platform. Reanimate takes parent, rotation and
    /// color from it, but not position.
    /// </summary>
    SaveTransform saveTransform;
    public SaveTransform GetSaveTransform
    {
        get
        {
            return saveTransform;
        }
    }

    /// <summary>
    /// Holds the pending GameOverInit so that Reanimate can cancel the delayed game-over menu.
    /// </summary>
    public Coroutine GameOverCoroutine;
    public bool IsDead { get; private set; } = false;

    /// <summary>
    /// Seconds the player must stay on an unclaimed platform before the overlap test claims it.
    /// </summary>
    [SerializeField] float checkPlatformTime = 0.5f;
    [SerializeField] float timeAnimationPosition = 1f;
    [SerializeField] float timeAnimationRotation = 1f;
    /// <summary>
    /// Multiplies Time.deltaTime as the Color.Lerp factor in FinishAnimation. At 60 fps, 8/60 ≈
    /// 0.13 of the remaining color gap closes each frame.
    /// </summary>
    [SerializeField] float RecolorSpeedMultiplier = 8f;

    Rigidbody2D playerRigidBody;
    /// <summary>
    /// Looks up the component on first access and caches it. The two getters below work the same
    /// way.
    /// </summary>
    public Rigidbody2D PlayerRigidBody
    {
        get
        {
            if (playerRigidBody == null)
                playerRigidBody = GetComponent<Rigidbody2D>();
            return playerRigidBody;
        }
    }

    Collider2D playerCollider;
    public Collider2D PlayerCollider
    {
        get
        {
            if (playerCollider == null)
                playerCollider = GetComponent<Collider2D>();
            return playerCollider;
        }
    }

    SpriteRenderer playerSprite;
    public SpriteRenderer PlayerSprite
    {
        get
        {
            if (playerSprite == null)
                playerSprite = GetComponent<SpriteRenderer>();
            return playerSprite;
        }
    }

    public Color PlayerColor
    {
        get
        {
            return PlayerSprite.color;
        }
        set
        {
            PlayerSprite.color = value;
        }
    }

    Coroutine CollisionFlashCor;

    public bool PlayerOnGround { get { return PlayerCollider.IsTouching(contactFilter); } }
    /// <summary>
    /// Incremented on every collision enter and decremented on every exit, so it follows the number
    /// of current contacts.
    /// </summary>
    public int PlayerTouchCount { get; private set; }

    List<SpriteMask> Masks = new List<SpriteMask>();
    List<Vector3> ShardsDefPositions = new List<Vector3>();
    /// <summary>
    /// A set, so each hidden platform is reset once in Reanimate however often it was touched.
    /// </summary>
    HashSet<HiddenPlatform> HiddenPlatforms = new HashSet<HiddenPlatform>();

    public float ForceCollision;

    /// <summary>
    /// Stops a second FinishAnimation from starting while one runs. The countdown clears it when it
    /// aborts.
    /// </summary>
    bool finishAnimationStart = false;

    private void Awake()
    {
        // Collects every SpriteMask in the scene whose object is on layer 12. They are hidden
        // after the intro and on respawn, and shown during the finish sequence.
        Masks = FindObjectsOfType<SpriteMask>().Where(m => m.gameObject.layer == 12).ToList();

        // With no gravity and no collider, StartAnimation can move the transform without physics.
        // It turns both back on when it ends.
        PlayerRigidBody.gravityScale = 0;
        PlayerCollider.enabled = false;

        StartCoroutine(StartAnimation());

        for (int i = 0; i < Shards.Length; i++)
        {
            Shards[i].gameObject.SetActive(false);
        }
    }

    public void Reanimate(bool resetHiddenPlatforms = true)
    {
        // Read before IsDead is cleared, because shards are only detached, and ShardsDefPositions
        // only filled, after Dead has run.
        bool isNeedReset = IsDead;
        IsDead = false;

        if (GameOverCoroutine != null)
        {
            StopCoroutine(GameOverCoroutine);
            GameOverCoroutine = null;
        }

        Masks.ForEach(m => m.gameObject.SetActive(false));

        if (isNeedReset)
        {
            for (int i = 0; i < Shards.Length; i++)
            {
                // Reparent first, so the stored local offsets apply relative to the player again.
                Shards[i].SetParent(transform);
                Shards[i].localPosition = ShardsDefPositions[i];
                Shards[i].localRotation = Quaternion.identity;
                Shards[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
                Shards[i].GetComponent<Rigidbody2D>().rotation = 0;
                Shards[i].gameObject.SetActive(false);
            }
        }

        if(resetHiddenPlatforms)
        {
            foreach (HiddenPlatform h in HiddenPlatforms)
            {
                h.Reset();
            }
        }


        PlayerSprite.enabled = true;
        PlayerCollider.enabled = true;
        // The backing field is filled here because Awake already went through the PlayerRigidBody
        // getter.
        playerRigidBody.isKinematic = false;

        transform.SetParent(saveTransform.parent);
        PlayerRigidBody.velocity = Vector2.zero;
        PlayerRigidBody.rotation = 0;
        // Position is not taken from the snapshot. The player reappears 0.6 units above the saved
        // parent's origin, in local space, and keeps its current local z.
        transform.localPosition = new Vector3(0, 0.6f, transform.localPosition.z);
        transform.localRotation = saveTransform.rotation;
        PlayerColor = saveTransform.color;

        PlayerRigidBody.gravityScale = 1;
        PlayerCollider.enabled = true;
        IsDead = false;
    }

    /// <summary>
    /// Stops any running flash so that only one coroutine drives FlashSprite. It then counts the
    /// contact, starts classification and records the impact speed. The sound volume is the
    /// relative speed / 20, so a speed of 10 plays at 0.5, and it is muted while dead.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        if (CollisionFlashCor != null)
        {
            StopCoroutine(CollisionFlashCor);
            CollisionFlashCor = null;
        }
        CollisionFlashCor = StartCoroutine(CollisionFlash(collision));

        PlayerTouchCount++;
        StartCoroutine(CheckCollision(collision));

        ForceCollision = collision.relativeVelocity.magnitude;
        if(IsDead == false)
        {
            SoundController.Instance.PlayCollision(collision.relativeVelocity.magnitude / 20);
        }
    }

    /// <summary>
    /// Triggers only matter for the two deadly layers. Every other trigger is ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        int colliderLayerMask = LayerMask.GetMask(LayerMask.LayerToName(collider.gameObject.layer));

        if (colliderLayerMask == DontTouchLayer.value || colliderLayerMask == LaserLauer)
        {
            Dead();
            return;
        }
    }

    /// <summary>
    /// Fades FlashSprite, tinted with the player's color, from alpha 0 to 1 over the fade-in time,
    /// then back to 0 over the fade-out time. With 0.1 s at 60 fps the fade-in takes about six
    /// frames.
    /// </summary>
    IEnumerator CollisionFlash(Collision2D collision)
    {
        FlashSprite.gameObject.SetActive(true);
        float timer = 0;
        var newColor = PlayerColor;
        newColor.a = 0;

        while (timer != FlashImageFadeInTime)
        {
            timer = Mathf.MoveTowards(timer, FlashImageFadeInTime, Time.deltaTime);
            newColor.a = EasingFunctions.Function(EasingFunctions.Easing.Linear, timer, 0, 1, FlashImageFadeInTime);
            FlashSprite.color = newColor;
            yield return null;
        }

        timer = 0;
        while (timer != FlashImageFadeOutTime)
        {
            timer = Mathf.MoveTowards(timer, FlashImageFadeOutTime, Time.deltaTime);
            newColor.a = 1 - EasingFunctions.Function(EasingFunctions.Easing.Linear, timer, 0, 1, FlashImageFadeOutTime);
            FlashSprite.color = newColor;
            yield return null;
        }

        FlashSprite.gameObject.SetActive(false);
        // Marks that no flash is running, so the next collision has nothing to stop.
        CollisionFlashCor = null;
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        PlayerTouchCount--;
    }

    /// <summary>
    /// A differently colored NeedTouched platform is claimed only if, after checkPlatformTime, the
    /// player still overlaps some collider on that layer. Any collider on the layer passes, not
    /// only the one that started the check. The overlap query holds at most 5 results. Hidden
    /// platforms vanish at once, deadly layers kill, and the finish layer starts the countdown.
    /// </summary>
    IEnumerator CheckCollision(Collision2D collision)
    {
        int collisionLayerMask = LayerMask.GetMask(LayerMask.LayerToName(collision.gameObject.layer));
        if (collisionLayerMask == NeedTouchedLayer.value)
        {
            SpriteRenderer targetSpriteRenderer = collision.gameObject.GetComponent<SpriteRenderer>();
            // Already the player's color means already claimed, so nothing is saved or counted
            // again.
            if (targetSpriteRenderer.color == PlayerColor)
            {
                yield break;
            }

            float timer = 0;
            while (timer < checkPlatformTime)
            {
                timer = Mathf.MoveTowards(timer, checkPlatformTime, Time.deltaTime);
                yield return null;
            }

            Collider2D[] colliders = new Collider2D[5];
            int countColliders = PlayerCollider.OverlapCollider(new ContactFilter2D(), colliders);

            if (countColliders >= 1 && colliders.Any(c => c != null && LayerMask.GetMask(LayerMask.LayerToName(c.gameObject.layer)) == NeedTouchedLayer.value))
            {
                // The snapshot is taken at the moment of claiming. Reanimate returns to this
                // platform as the parent.
                saveTransform = new SaveTransform(transform.localPosition, transform.localRotation, transform.parent, PlayerColor);
                targetSpriteRenderer.color = PlayerColor;
                // Moving the platform to Default means later hits match none of the branches.
                collision.gameObject.layer = LayerMask.NameToLayer("Default");
            }
            else
            {
                yield break;
            }

            CanvasController.Instance.PlatformsInc();
        }
        else if (collisionLayerMask == HiddenPlatformLayer.value)
        {
            HiddenPlatform hiddenPlatform = collision.gameObject.GetComponent<HiddenPlatform>();
            // Recorded so Reanimate can call Reset on it.
            HiddenPlatforms.Add(hiddenPlatform);
            hiddenPlatform.Hide();
        }
        else if (collisionLayerMask == DontTouchLayer.value || collisionLayerMask == LaserLauer.value)
        {
            Dead();
            yield break;
        }
        else if(FinishPlatformLayer.value == collisionLayerMask && finishAnimationStart == false)
        {
            StartCoroutine(FinishAnimation(collision));
        }
    }

    /// <summary>
    /// Does nothing on repeat calls. Each shard's local offset is saved for Reanimate and reused as
    /// a burst direction: velocity = player velocity + offset × 10. A shard at (0.2, -0.1) on a
    /// player moving at (3, 0) flies at (5, -1).
    /// </summary>
    public void Dead()
    {
        if (IsDead)
        {
            return;
        }
        IsDead = true;
        SoundController.Instance.PlayDeadSound();
        ShardsDefPositions.Clear();
        for (int i = 0; i < Shards.Length; i++)
        {
            ShardsDefPositions.Add(Shards[i].localPosition);
            Vector2 dir = Shards[i].localPosition;
            Shards[i].SetParent(null);
            Shards[i].gameObject.SetActive(true);
            Shards[i].GetComponent<Rigidbody2D>().velocity = PlayerRigidBody.velocity + dir * 10f;
        }

        // The player becomes invisible, non-colliding and kinematic while the shards fly.
        PlayerSprite.enabled = false;
        PlayerCollider.enabled = false;
        playerRigidBody.isKinematic = true;
        PlayerRigidBody.velocity = Vector2.zero;
        GameOverCoroutine = StartCoroutine(GameOverInit());
    }

    /// <summary>
    /// Waits 2 seconds, then opens the game-over menu only if the player is still dead.
    /// </summary>
    IEnumerator GameOverInit()
    {
        yield return new WaitForSeconds(2);
        if(IsDead)
        {
            CanvasController.Instance.InGameMenu.GameOverInit();
        }
        GameOverCoroutine = null;
    }

    /// <summary>
    /// Tilts the player to -45°, raises it from 2 units below its spawn y to the spawn y over
    /// timeAnimationPosition, then turns it to 0° over timeAnimationRotation, both eased. x and z
    /// stay untouched.
    /// </summary>
    IEnumerator StartAnimation()
    {
        Vector3 targetPos = transform.position;
        Vector3 startPos = transform.position - new Vector3(0, 2, 0);

        float newTime = 0;
        float startAngle = -45;
        float targetAngle = 0;

        transform.rotation = Quaternion.AngleAxis(startAngle, Vector3.forward);

        while (newTime < timeAnimationPosition)
        {
            newTime = Mathf.MoveTowards(newTime, timeAnimationPosition, Time.deltaTime);
            Vector3 newPos = new Vector3(transform.position.x, EasingFunctions.FunctionABS(functionPosition, newTime, startPos.y, targetPos.y, timeAnimationPosition), transform.position.z);
            transform.position = newPos;
            yield return null;
        }

        newTime = 0;
        while (newTime < timeAnimationRotation)
        {
            newTime = Mathf.MoveTowards(newTime, timeAnimationRotation, Time.deltaTime);
            float newAngle = EasingFunctions.FunctionABS(functionRotation, newTime, startAngle, targetAngle, timeAnimationRotation);
            transform.rotation = Quaternion.AngleAxis(newAngle, Vector3.forward);
            yield return null;
        }

        Masks.ForEach(m => m.gameObject.SetActive(false));
        PlayerRigidBody.gravityScale = 1;
        PlayerCollider.enabled = true;

    }

    /// <summary>
    /// Freezes physics, then sinks the player 0.5 units and turns it -34°. Lerping by deltaTime
    /// closes a fraction of the gap each frame, so the loop stops once it is within 0.01.
    /// </summary>
    IEnumerator DeadAnimation()
    {
        PlayerRigidBody.gravityScale = 0;
        PlayerCollider.enabled = false;
        PlayerRigidBody.velocity = Vector2.zero;

        Vector3 targetPos = transform.position - new Vector3(0, 0.5f, 0);
        Quaternion targetRotation = transform.rotation * Quaternion.AngleAxis(-34, Vector3.forward);

        while (Vector3.Distance(transform.position, targetPos) > 0.01f)
        {
            transform.position = Vector3.Lerp(transform.position, targetPos, Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime);
            yield return null;
        }
    }

    /// <summary>
    /// Shows 1, 2, 3 a second apart. After each number it checks that the player is alive and
    /// overlaps exactly one collider, on the finish layer, and otherwise aborts. On success it
    /// shows the masks and drops physics. It then flies the player to 1.5 units above the finish
    /// collider while recoloring the platform, turns it 45°, flies it to 1.5 units below, and opens
    /// the end-game menu.
    /// </summary>
    IEnumerator FinishAnimation(Collision2D collision)
    {
        finishAnimationStart = true;
        int counter = 0;
        while (counter < 3)
        {
            counter += 1;
            CanvasToolTips.Instance.ShowBigTextInCenterScreen(counter.ToString(), PlayerColor, 180);
            yield return new WaitForSeconds(1);
            {
                Collider2D[] colliders = new Collider2D[5];
                int countColliders = PlayerCollider.OverlapCollider(new ContactFilter2D(), colliders);
                // Because countColliders must be 1, touching anything besides the finish platform
                // aborts the countdown.
                if (IsDead == false && countColliders == 1 && colliders.Any(c => c != null && LayerMask.GetMask(LayerMask.LayerToName(c.gameObject.layer)) == FinishPlatformLayer.value))
                {

                }
                else
                {
                    finishAnimationStart = false;
                    yield break;
                }
            }
        }

        Masks.ForEach(m => m.gameObject.SetActive(true));

        PlayerRigidBody.gravityScale = 0;
        PlayerCollider.enabled = false;
        PlayerRigidBody.velocity = Vector2.zero;
        // Unparented so the scripted moves are in world space.
        transform.SetParent(null);

        float newTime = 0;
        Vector3 startPos = transform.position;
        // Only x and y of this target are used; the loop keeps the player's own z.
        Vector3 targetPos = collision.transform.position + new Vector3(0, 1.5f, transform.position.z);

        // The sprite and particle system are looked up under the finish collider's parent, so that
        // parent must have them among its children.
        GameObject collisionParent = collision.transform.parent.gameObject;
        SpriteRenderer platformSprite = collisionParent.GetComponentInChildren<SpriteRenderer>();
        ParticleSystem platformParticle = collisionParent.GetComponentInChildren<ParticleSystem>();

        while (newTime < timeAnimationPosition)
        {
            newTime = Mathf.MoveTowards(newTime, timeAnimationPosition, Time.deltaTime);
            Vector3 newPos = new Vector3(EasingFunctions.FunctionABS(functionPosition, newTime, startPos.x, targetPos.x, timeAnimationPosition),
                EasingFunctions.FunctionABS(functionPosition, newTime, startPos.y, targetPos.y, timeAnimationPosition), transform.position.z);
            transform.position = newPos;

            platformSprite.color = Color.Lerp(platformSprite.color, PlayerColor, Time.deltaTime * RecolorSpeedMultiplier);
            platformParticle.startColor = Color.Lerp(platformParticle.startColor, PlayerColor, Time.deltaTime * RecolorSpeedMultiplier);
            yield return null;
        }

        newTime = 0;
        // eulerAngles.z lies in 0–360, so a player at 0° turns from 0 to 45.
        float startAngle = transform.eulerAngles.z;
        float targetAngle = transform.eulerAngles.z + 45;
        while (newTime < timeAnimationRotation)
        {
            newTime = Mathf.MoveTowards(newTime, timeAnimationRotation, Time.deltaTime);
            float newAngle = EasingFunctions.FunctionABS(functionRotation, newTime, startAngle, targetAngle, timeAnimationRotation);
            transform.rotation = Quaternion.AngleAxis(newAngle, Vector3.forward);
            yield return null;
        }

        newTime = 0;
        startPos = transform.position;
        targetPos = collision.transform.position + new Vector3(0, -1.5f, transform.position.z);
        while (newTime < timeAnimationPosition)
        {
            newTime = Mathf.MoveTowards(newTime, timeAnimationPosition, Time.deltaTime);
            Vector3 newPos = new Vector3(EasingFunctions.FunctionABS(functionPosition, newTime, startPos.x, targetPos.x, timeAnimationPosition),
                EasingFunctions.FunctionABS(functionPosition, newTime, startPos.y, targetPos.y, timeAnimationPosition), transform.position.z);
            transform.position = newPos;
            yield return null;
        }

        CanvasController.Instance.InGameMenu.EndGameInit();
    }

    /// <summary>
    /// Checkpoint snapshot, set once in the constructor and only readable afterwards.
    /// </summary>
    public class SaveTransform
    {
        public Vector3 position { get; private set; }
        public Quaternion rotation { get; private set; }
        public Transform parent { get; private set; }
        public Color color { get; private set; }

        public SaveTransform(Vector3 position, Quaternion rotation, Transform parent, Color color)
        {
            this.position = position;
            this.rotation = rotation;
            this.parent = parent;
            this.color = color;
        }
    }
}
