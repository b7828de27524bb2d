/*
 * Turns pointer input on this UI element into aimed jumps for the player. A press starts aiming,
 * and the drag sets the power. When tilt control is off, the drag also sets the launch angle; when
 * it is on, the angle comes from smoothed accelerometer x. FixedUpdate turns power and angle into
 * velocityPoint while exactly one pointer is down. On release that vector is applied as a force if
 * the player is on the ground. A second touch cancels the aim, and Update also routes Escape to
 * the pause, resume and game-over menus.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputController : Singleton<InputController>, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField] Slider sliderPower;
    [SerializeField] Slider sliderAngle;
    [SerializeField] private bool playerOnGround;

    /// <summary>
    /// With tilt aiming, AngleValue is (offsetAngle - tilt) * angleMultiplier, so a level device
    /// with these defaults gives 80 degrees.
    /// </summary>
    [SerializeField] private float offsetAngle = 1;
    [SerializeField] private float angleMultiplier = 80;
    [SerializeField] private float multiplierPower = 1;
    [SerializeField] private float maxPower = 5;
    [SerializeField] private float minPower = 2.5f;

    [SerializeField] private PressedImage pressedImage;
    [SerializeField] private Image trajectoryPower;
    [SerializeField] private Image trajectoryArrow;

    private bool accelerometrEnabled;
    private Rigidbody2D rigidBodyPlayer;
    private Vector3 velocityPoint;
    private float angleFromPress;
    private float resolutionMultiplier;

    private float minY;
    private float maxY;
    private float minX;
    private float maxX;

    private float tenProcentDisplay;
    private bool lockAcelerometr;

    private Vector2 CenterLeftScreen;
    private Vector2 CenterRightScreen;

    /// <summary>
    /// Covers roughly the middle half of the screen width and the upper half of its height, using
    /// integer halves. On 1280x720 that is x 320..960 and y 360..720.
    /// </summary>
    private class CustomRectangle
    {
        private Vector2 Point1;
        private Vector2 Point2;

        public CustomRectangle()
        {
            float width = Screen.width / 2;
            float height = Screen.height / 2;
            Point1 = new Vector2(width - width / 2, height);
            Point2 = new Vector2(width + width / 2, Screen.height);
        }

        public bool PointInRectangle(Vector2 point)
        {
            return (point.x > Point1.x && point.x < Point2.x && point.y > Point1.y && point.y < Point2.y);
        }

        public Vector2 FindPointInRectangle(Vector2 point)
        {
            var x = point.x < Point1.x ? Point1.x : point.x > Point2.x ? Point2.x : point.x;
            var y = point.y < Point1.y ? Point1.y : point.y > Point2.y ? Point2.y : point.y;
            return new Vector2(x, y);
        }
    }

    private CustomRectangle ControlRectangle = new CustomRectangle();

    public bool AccelerometrEnabled { get { return accelerometrEnabled; } }

    /// <summary>
    /// Locking zeroes angleX, which freezes the tilt angle at offsetAngle * angleMultiplier. Update
    /// stops feeding in new readings until the lock is released.
    /// </summary>
    public bool LockAcelerometr
    {
        get
        {
            return lockAcelerometr;
        }
        set
        {
            lockAcelerometr = value;
            if (value)
            {
                angleX = 0f;
            }
            UpdateAccelerometrEnabled();
        }
    }
    public bool LockJump { get; set; }
    /// <summary>
    /// Counts pointer downs minus ups on this element. FixedUpdate refreshes velocityPoint only
    /// while the count is 1, and a launch resets it to 0.
    /// </summary>
    public int TouchCount { get; private set; }
    public GameObject Player
    {
        get
        {
            // The player is found by tag on first use. If it is missing, an error is logged, null
            // is returned, and the lookup is tried again on the next call.
            if (player == null)
            {
                player = GameObject.FindGameObjectWithTag("Player");
                if (player == null)
                {
                    Debug.LogError("Player not found");
                    return null;
                }
            }
            return player;
        }
    }

    private LineRenderer Line
    {
        get
        {
            if (line == null)
            {
                line = Player.GetComponentInChildren<LineRenderer>(true);
            }
            return line;
        }
    }

    public PlayerController PlayerController
    {
        get
        {
            if (playerController == null)
            {
                playerController = player.GetComponent<PlayerController>();
                if (playerController == null)
                {
                    Debug.LogError("PlayerController not found");
                    return null;
                }
            }
            return playerController;
        }
    }
    public Vector3 VelocityPoint { get { return velocityPoint; } }
    public float PowerValue { get; private set; }
    public float PowerProcent { get; private set; }
    public bool IsMinProcent { get { return Mathf.Approximately(PowerProcent, 0); } }
    public bool IsMaxProcent { get { return Mathf.Approximately(PowerProcent, 1); } }
    public float AngleValue
    {
        get
        {
            float currentAngle;
            // Drag aiming returns the angle measured in UpdateTrajectory as it is; only the tilt
            // value goes through the offset and multiplier. For example, tilt 0.5 gives (1 - 0.5)
            // * 80 = 40 degrees, and tilt -0.5 gives 120.
            if (accelerometrEnabled)
            {
                currentAngle = angleX;
            }
            else
            {
                return angleFromPress;
            }

            currentAngle = -currentAngle + offsetAngle;

            return currentAngle * angleMultiplier;
        }
    }

    private GameObject player;
    private LineRenderer line;
    private PlayerController playerController;


    private float angleX;
    private float angleLerpMultiplier = 10f;

    protected override void AwakeSingleton()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        rigidBodyPlayer = player.GetComponent<Rigidbody2D>();

        UpdateAccelerometrEnabled();

        if (accelerometrEnabled)
        {
            sliderAngle.gameObject.SetActive(false);
        }

        // The arrow's starting sizeDelta.x is kept as the shortest length UpdateTrajectory allows
        // for it.
        defaultHeightTrajectoryArrow = trajectoryArrow.GetComponent<RectTransform>().sizeDelta.x;
        defaultHeightTrajectoryPower = trajectoryPower.GetComponent<RectTransform>().sizeDelta.x;

        // This value grows as the pixel count shrinks. On 1280x720 there are 921600 pixels:
        // 2073600 / 921600 = 2.25, and 2.25 / 1.5 = 1.5.
        resolutionMultiplier = (2073600f / (Screen.width * Screen.height))/1.5f;

        CenterWidth = (Screen.width / 2);
        CenterLeftScreen = new Vector2(CenterWidth - (CenterWidth / 2), Screen.height / 2);
        CenterRightScreen = new Vector2(CenterWidth + (CenterWidth / 2), Screen.height / 2);

        // Every margin, left and right included, is a tenth of the screen height. On 1280x720 that
        // is 72, giving y 72..648 and x 72..1208.
        tenProcentDisplay = Screen.height / 10;

        minY = tenProcentDisplay;
        maxY = Screen.height - tenProcentDisplay;

        minX = tenProcentDisplay;
        maxX = Screen.width - tenProcentDisplay;
    }

    public void UpdateAccelerometrEnabled()
    {
        accelerometrEnabled = (SystemInfo.supportsAccelerometer && PlayerProfiler.ControlSetting != AcelSupport.OffAcel);
    }

    public void AddForce()
    {
        // Velocity is cleared first so that each jump starts from rest rather than adding to the
        // current motion. With PowerValue 5 aimed at 90 degrees, velocityPoint is (0, 5) and the
        // force is (0, 1000).
        rigidBodyPlayer.velocity = Vector2.zero;
        rigidBodyPlayer.AddForce(velocityPoint * 200);

        Singleton<SoundController>.Instance.PlayJump();
    }

    void FixedUpdate()
    {
        if (TouchCount == 1)
        {
            var cosin = PowerValue * Mathf.Cos(AngleValue * Mathf.Deg2Rad);
            var sin = PowerValue * Mathf.Sin(AngleValue * Mathf.Deg2Rad);
            velocityPoint = new Vector2(cosin, sin);
        }
    }
    void Update()
    {
        // The Escape checks run in this order: ignore it while the end-game screen is starting,
        // then handle the death case, then close the open in-game menu, and otherwise pause unless
        // in the tutorial.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Singleton<CanvasController>.Instance.EndGameInit)
                return;

            //If Player Dead
            if (PlayerController.IsDead)
            {
                // This acts only while the game-over coroutine is still pending. Stopping it and
                // calling GameOverInit directly shows game over at once. A later Escape while dead
                // does nothing here.
                if (PlayerController.GameOverCoroutine != null)
                {
                    PlayerController.StopCoroutine(PlayerController.GameOverCoroutine);
                    PlayerController.GameOverCoroutine = null;
                    Singleton<CanvasController>.Instance.InGameMenu.GameOverInit();
                }

                return;
            }



            //If InGameMenu ist active back to game
            if (Singleton<CanvasController>.Instance.InGameMenu.gameObject.activeInHierarchy)
            {
                if (Singleton<CanvasController>.Instance.InGameMenu.LockContinueGame)
                    return;

                if (!PlayerController.IsDead)
                    Singleton<CanvasController>.Instance.InGameMenu.ContinueVoid();
                else
                    SceneController.ToMainMenuScene();

                Singleton<SoundController>.Instance.PlayBackButton();
            }
            else
            {
                if (!Singleton<CanvasController>.Instance.IsTutorial)
                {
                    Singleton<CanvasController>.Instance.InGameMenu.PauseInit();
                }
            }

        }

        if (accelerometrEnabled && !LockAcelerometr)
        {
            // Smooths angleX toward the latest x reading. At 60 frames per second t is about
            // 0.167, so each frame closes about a sixth of the gap.
            angleX = Mathf.LerpAngle(angleX, Input.acceleration.x, Time.deltaTime * angleLerpMultiplier);
        }
    }
    Vector2 startPos = Vector2.zero;
    Vector2 startPosTarget = Vector2.zero;


    Coroutine StartPosChanged;
    Coroutine HorizontalStartPosChanged;
    Coroutine VerticalStartPosChanged;

    private void HideTrajectory()
    {
        Line.gameObject.SetActive(false);
        pressedImage.gameObject.SetActive(false);
        trajectoryArrow.gameObject.SetActive(false);
        trajectoryArrow.transform.localEulerAngles = Vector2.zero;
        trajectoryPower.gameObject.SetActive(false);

        velocityPoint = Vector2.zero;
        PowerValue = 0;
        PowerProcent = 0;
        angleFromPress = 0;
    }

    #region EventHandlers
    public void OnPointerDown(PointerEventData eventData)
    {
        // Counted before the early return so that the decrement in OnPointerUp stays balanced,
        // even for ignored presses.
        TouchCount += 1;

        if (PlayerController.IsDead || needStopDrag)
            return;

        startPos = eventData.position;

        Line.gameObject.SetActive(true);
        pressedImage.gameObject.SetActive(true);
        if (!accelerometrEnabled)
        {
            trajectoryArrow.gameObject.SetActive(true);
            trajectoryArrow.transform.position = startPos;
        }

        UpdateTrajectory(eventData, true);
    }
    System.Collections.IEnumerator ChanageStartPos(PointerEventData eventData)
    {
        // Each frame moves the origin 5 pixels toward startPosTarget and measures again,
        // lengthening the pull until full power is reached. OnDrag or OnPointerUp can stop it
        // sooner. The handle is cleared on exit so that OnDrag can start it again.
        while (PowerProcent < 1)
        {
            startPos = Vector2.MoveTowards(startPos, startPosTarget, 5f);
            trajectoryArrow.transform.position = startPos;
            UpdateTrajectory(eventData);
            yield return null;
        }
        StartPosChanged = null;
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!accelerometrEnabled)
        {
            // A pointer above the press point is ignored. Drag aiming is a pull-back, and the
            // launch goes in the opposite direction to the drag.
            if (eventData.position.y > startPos.y)
                return;
        }

        if (PowerProcent < 1)
        {
            // Near the bottom, left or right margin the pull cannot grow on screen, so the origin
            // is sent to the pointer mirrored through it. For example, start (500, 300) with
            // pointer (500, 50) gives target (500, 550). Moving out of the margin stops the slide.
            if (eventData.position.y < minY || (eventData.position.x < minX || eventData.position.x > maxX))
            {
                startPosTarget = (startPos - eventData.position) + startPos;
                if (StartPosChanged == null)
                {
                    StartPosChanged = StartCoroutine(ChanageStartPos(eventData));
                }
            }
            else
            {
                if (StartPosChanged != null)
                {
                    StopCoroutine(StartPosChanged);
                    StartPosChanged = null;
                }
            }
        }

        UpdateTrajectory(eventData);
    }

    private void UpdateTrajectory(PointerEventData eventData, bool firstPressed = false)
    {
        if (PlayerController.IsDead || needStopDrag)
            return;

        // A second finger cancels this aim. needStopDrag keeps later presses and drags ignored
        // until OnPointerUp sees at most one touch.
        if (Input.touchCount > 1)
        {
            if (!needStopDrag)
            {
                needStopDrag = true;
                HideTrajectory();
            }

            return;
        }

        if (accelerometrEnabled)
        {
            // Tilt mode takes power from pointer height alone: the top margin gives minimum power
            // and the bottom margin maximum. On a screen 720 pixels high with the defaults, y 360
            // gives 1 - 288/576 = 0.5, so power is 2.5 + 2.5 * 0.5 = 3.75.
            if (eventData.position.y >= maxY)
            {
                PowerValue = minPower;
            }
            else if (eventData.position.y <= minY)
            {
                PowerValue = maxPower;
            }
            else
            {
                var procent = (1 - ((eventData.position.y - minY) / (maxY - minY)));
                PowerValue = minPower + ((maxPower - minPower) * procent);
            }
        }
        else
        {
            // In drag mode, distance beyond minY adds power; a shorter pull subtracts and is
            // clamped back to minPower below. With the defaults on 1280x720, a distance of 73
            // gives 2.5 + 1 * 1 * 1.5 = 4.
            var deltaPos = (eventData.position - startPos);
            var magnitude = deltaPos.magnitude - minY;
            PowerValue = minPower + (magnitude * multiplierPower * resolutionMultiplier);

            Vector2 relativePos = startPos - eventData.position;
            
            // Vector2.Angle is unsigned, from 0 to 180. The pointer is at or below the start, so
            // relativePos points upward. Pulling straight down gives 90, which is straight up, and
            // pulling down-left gives less than 90, which is up-right.
            angleFromPress = Vector2.Angle(Vector2.right, relativePos);
            
            trajectoryArrow.transform.rotation = Quaternion.AngleAxis(angleFromPress - 90, Vector3.forward);

            var arrowTransform = trajectoryArrow.GetComponent<RectTransform>();
            var size = Mathf.Max(defaultHeightTrajectoryArrow, minPower + magnitude);
            arrowTransform.sizeDelta = new Vector3(arrowTransform.sizeDelta.x, size);
            trajectoryArrow.transform.position = startPos;
        }

        PowerValue = Mathf.Max(minPower, Mathf.Min(maxPower, PowerValue));
        PowerProcent = (PowerValue - minPower) / (maxPower - minPower);

        pressedImage.transform.position = eventData.position;
        pressedImage.UpdateProcent(PowerProcent);
    }

    private float defaultHeightTrajectoryPower;
    private float defaultHeightTrajectoryArrow;

    bool needStopDrag;

    public void OnPointerUp(PointerEventData eventData)
    {
        TouchCount -= 1;

        // The launch happens before HideTrajectory, because that call zeroes velocityPoint. A
        // release while dead, cancelled or locked only cleans up.
        if (PlayerController.PlayerOnGround && !PlayerController.IsDead && !needStopDrag && !LockJump)
        {
            TouchCount = 0;
            AddForce();
            Singleton<CanvasController>.Instance.JumpsInc();
        }

        if (Input.touchCount <= 1)
            needStopDrag = false;

        if (StartPosChanged != null)
        {
            StopCoroutine(StartPosChanged);
            StartPosChanged = null;
        }

        HideTrajectory();
    }

    float CenterWidth;
    #endregion
}
