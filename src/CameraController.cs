/*
 * Makes the camera follow the player, zoom and tilt on each physics step. At wake the camera is
 * reparented under a new container. The container eases toward the player found through
 * InputController, while the camera's own local rotation carries the tilt. Outside the main menu,
 * zoom widens with input power while the primary mouse button is held and shrinks back to minSize
 * on release. Tilt follows the input angle only in full-accelerometer mode, and the listed UI
 * objects receive the inverse rotation.
 */
using UnityEngine;

public class CameraController : Singleton<CameraController> {
    [SerializeField] private float lerpSpeedSetPosition = 3;
    [SerializeField] private float minSize = 5;
    [SerializeField] private float maxSize = 10;
    [SerializeField] private float lerpSpeedSetOrtZize = 3;
    [SerializeField] private float offsetAngle;

    [SerializeField] private GameObject[] UIRotationsWithCamera;
    private Transform target;
    private GameObject parent;
    private Camera thisCamera;
    private bool enableRotation = true;
    private float currentProcent;

    public bool EnableRotation => enableRotation;

    protected override void AwakeSingleton() {
        parent = new GameObject("Camera Container");
        parent.transform.SetParent(null);
        // Parenting splits the work: the container handles following, and the camera's local
        // rotation carries only the tilt.
        gameObject.transform.SetParent(parent.transform);
        thisCamera = GetComponent<Camera>();
        thisCamera.orthographicSize = minSize;
        Application.targetFrameRate = 60;
    }

    private void FixedUpdate() {
        // Until a player exists, nothing moves; the first time one is found, the container snaps
        // onto it instead of easing in from where it started.
        if(target == null) {
            if(Singleton<InputController>.Instance != null && Singleton<InputController>.Instance.Player != null) {
                target = Singleton<InputController>.Instance.Player.transform;
                if(target != null) {
                    parent.transform.position = target.position;
                }
            }
            return;
        }
        parent.transform.position = Vector3.Lerp(parent.transform.position, target.transform.position,
            lerpSpeedSetPosition * Time.deltaTime);
        if(!SceneController.IsMainMenuScene) {
            SetOrtSize();
        }

        // In the menu or with the accelerometer off, the UI loop below is skipped, so UI objects
        // keep whatever rotation they last received.
        if(SceneController.IsMainMenuScene || !Singleton<InputController>.Instance.AccelerometrEnabled) {
            transform.localRotation = Quaternion.identity;
            return;
        }

        if(PlayerProfiler.ControlSetting == AcelSupport.FullAcel) {
            Quaternion cameraRotation = Quaternion.AngleAxis(Singleton<InputController>.Instance.AngleValue + offsetAngle, Vector3.forward);
            transform.localRotation = cameraRotation;
        } else {
            if(transform.localRotation != Quaternion.identity) {
                transform.localRotation = Quaternion.identity;
            }
        }
        // UI elements get the camera's inverse rotation so they stay upright on screen while the
        // camera tilts, and level while it is kept level.
        Quaternion rotationForUI = Quaternion.Inverse(transform.localRotation);
        for(int i = 0; i < UIRotationsWithCamera.Length; i++) {
            UIRotationsWithCamera[i].transform.localRotation = rotationForUI;
        }
    }
    private void SetOrtSize() {
        // currentProcent only rises while the button is held, so zoom follows the peak power of
        // the current press. With minSize 5, maxSize 10 and a peak of 0.4, the target is 5 + 5 *
        // 0.4 = 7.
        if(Singleton<InputController>.Instance.PowerProcent > currentProcent) {
            currentProcent = Singleton<InputController>.Instance.PowerProcent;
        }
        if(Input.GetMouseButton(0)) {
            float diffSize = minSize + ((maxSize - minSize) * currentProcent);
            thisCamera.orthographicSize = Mathf.Lerp(thisCamera.orthographicSize, diffSize, Time.deltaTime * lerpSpeedSetOrtZize);
        } else {
            // On release, the size shrinks linearly at a third of the zoom speed (1 unit per
            // second with the default 3), and the peak resets for the next press.
            thisCamera.orthographicSize = Mathf.MoveTowards(thisCamera.orthographicSize, minSize, Time.deltaTime * lerpSpeedSetOrtZize / 3);
            currentProcent = 0;
        }
    }
}
