/*
 * Pans and zooms the orthographic camera named MainCamera over a map centred on the origin. Input
 * comes from one-finger drags, two-finger pinches and, in the Windows editor only, mouse drags on
 * this object's collider. Dragging moves targetPos, and MoveCameraTrans eases the camera toward
 * it. On release a fling target, forcePos, is computed from swipe speed, and MoveCameraForceTrans
 * eases toward it once the drag easing has settled. CheckCameraSize runs last in each frame and
 * pulls the camera and both targets back inside the map. Update does nothing until Init has run,
 * and Start calls Init with a fixed map size.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class InputComponent : MonoBehaviour
{
    public static string MOUSE_X = "Mouse X";
    public static string MOUSE_Y = "Mouse Y";

    Vector3 oldPos;
    Vector3 newPos;
    //mouse input
    bool isBeginMove = false;

    Camera mainCamera;
    Transform mainCameraTrans;

    /// <summary>
    /// Init reads Screen once, as the engine allows no Screen reads in field initialisers; a later
    /// resolution or orientation change is not picked up.
    /// </summary>
    float whRatio;
    float bgWidth = 0;
    float bgHeight = 0;

    /// <summary>
    /// These are the screen size relative to a 1280x720 reference. Pixel deltas are divided by
    /// them, so on a 2560-wide screen a 200 px drag moves the camera as far as a 100 px drag does
    /// at 1280.
    /// </summary>
    float viewPortScaleX;
    float viewPortScaleY;

    /// <summary>
    /// Pan bounds for the camera centre. CheckCameraLimits rebuilds them from the current camera
    /// size before every drag step.
    /// </summary>
    public Vector3 CameraMin = new Vector3();
    public Vector3 CameraMax = new Vector3();

    float minCameraSize = 0;
    float maxCameraSize = 0;

    bool isInit = false;

    /// <summary>
    /// Layout of the debug panel along the bottom edge, computed from Screen once, when the class
    /// is first initialised.
    /// </summary>
    static Rect ButtonRectTouh = new Rect(Screen.width / 2 - 580, Screen.height - 35, 180, 35);
    static Rect ButtonRect0 = new Rect(Screen.width / 2 - 400, Screen.height - 35, 80, 35);
    static Rect ButtonRect1 = new Rect(Screen.width / 2 - 320, Screen.height - 35, 80, 35);
    static Rect ButtonRect2 = new Rect(Screen.width / 2 - 240, Screen.height - 35, 80, 35);
    static Rect ButtonRect3 = new Rect(Screen.width / 2 - 160, Screen.height - 35, 80, 35);
    static Rect ButtonRect4 = new Rect(Screen.width / 2 - 80, Screen.height - 35, 80, 35);
    static Rect ButtonRectButton = new Rect(Screen.width / 2 - 320, Screen.height - 70, 80, 35);
    static Rect ButtonRectButton1 = new Rect(Screen.width / 2 - 480, Screen.height - 70, 80, 35);

    string moveSpeedText = "80";
    string sizeSpeedText = "80";

    /// <summary>
    /// Chooses the fling formula on touch release: true uses only the swipe direction, false uses
    /// the finger's movement since the last drag step. The debug button toggles it.
    /// </summary>
    bool isDelta = false;

    public float moveSpeed = 80;
    public float sizeSpeed = 80;

    float mouseX;
    float mouseY;
    float newX;
    float newY;

    int singleTouchId;
    int singleFingerId = -1;
    //触摸
    Touch touch1;
    Touch touch2;
    int fingerId1 = -1;
    int fingerId2 = -1;
    //触摸计算
    float oldLength;
    /// <summary>
    /// Cached camera size used as the zoom factor in the pan and fling maths. Drag steps and pinch
    /// frames refresh it; it is not read fresh every frame.
    /// </summary>
    float orthographicSize;
    bool isShrink = false;
    Vector3 targetPos = new Vector3();

    Vector3 startMousePosition;
    Vector3 endMousePosition;

    float startMoveTime = 0;
    //力导滑动
    float moveTime;
    float moveDistance;
    float moveForce;
    float oldMousePosX;
    float oldMousePosY;
    string state = "NONE";

    float resDis;
    bool isMove = false;

    /// <summary>
    /// Debug phase shown in the GUI: 0 pressed, 1 easing toward the drag target, 2 drag target
    /// reached, 3 released, 4 easing toward the fling target, 5 fling target reached.
    /// </summary>
    int MoveState = -1;

    float forceResDis;
    bool isForceMove;
    float maxY;
    float maxX;
    float limitX;
    float limitY;
    bool isLimit;

    public float forceSpeed = 5;
    float forceX;
    float forceY;
    Vector3 forcePos = new Vector3();
    Vector3 velocity = Vector3.zero;

    public void Init(float bgWidth, float bgHeight, float minCameraSize = 3.6f, float maxCameraSize = 8.6f)
    {
        this.bgWidth = bgWidth;
        this.bgHeight = bgHeight;
        this.minCameraSize = minCameraSize;
        this.maxCameraSize = maxCameraSize;
        whRatio = (float)Screen.width / Screen.height;
        viewPortScaleX = Screen.width / 1280f;
        viewPortScaleY = Screen.height / 720f;

        // isInit is set only after the camera lookup, so Update stays idle until Init has run.
        InitCamera();
        isInit = true;
    }

    // Use this for initialization
    public void Start ()
    {
        // A 33.28 by 25.6 map centred on the origin has half extents of 16.64 and 12.8. Camera
        // sizes range from 3.6 to 8.6.
        Init(33.28f, 25.6f, 3.6f, 8.6f);
    }

    private void InitCamera()
    {
        if (mainCamera == null && GameObject.Find("MainCamera"))
        {
            mainCameraTrans = GameObject.Find("MainCamera").transform;
            mainCamera = mainCameraTrans.GetComponent<Camera>();

            // Both targets start at the camera's current position, so neither easing moves the
            // camera on the first frame.
            forcePos = mainCameraTrans.position;
            targetPos = mainCameraTrans.position;
        }
    }

    private void CheckCameraLimits()
    {
        float camHeight = mainCamera.orthographicSize;
        // Half the map height minus the visible half-height: 12.8 - 3.6 = 9.2 at the smallest
        // size.
        float y = bgHeight / 2 - camHeight;
        // Visible half-width is aspect times half-height: 16:9 at size 3.6 gives 6.4, so x = 16.64
        // - 6.4 = 10.24. A view wider than the map keeps x at 0, centred.
        float x = Mathf.Max(0, bgWidth / 2 - whRatio * camHeight);
        CameraMin = new Vector3(-x, -y);
        CameraMax = new Vector3(x, y);
    }

    void OnGUI()
    {
        try
        {
            // Debug panel: two editable speed fields, an apply button, the isDelta toggle, and
            // read-only fields for the easing distances, the phase and the touch state.
            moveSpeedText = GUI.TextField(ButtonRect0, moveSpeedText);
            sizeSpeedText = GUI.TextField(ButtonRect1, sizeSpeedText);

            if (GUI.Button(ButtonRectButton, "确定"))
            {
                // If either text is not an integer, Convert.ToInt32 throws before the assignment.
                // The catch below logs the error, so neither speed changes and the rest of the
                // panel is skipped for that GUI event.
                moveSpeed = Convert.ToInt32(moveSpeedText);
                sizeSpeed = Convert.ToInt32(sizeSpeedText);
            }

            if (GUI.Button(ButtonRectButton1, isDelta.ToString()))
            {
                isDelta = !isDelta;
            }

            GUI.TextField(ButtonRect2, resDis + string.Empty);
            GUI.TextField(ButtonRect3, forceResDis + string.Empty);
            GUI.TextField(ButtonRect4, MoveState + string.Empty);
            GUI.TextField(ButtonRectTouh, Input.touchCount + "_" + state);
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!isInit)
        {
            return;
        }

        // Single-finger path: Began records the drag baseline, Moved pans through
        // CheckMoveDeltaMobile, and Ended computes the fling target.
        if (Input.touchCount == 1)
        {
            touch1 = Input.GetTouch(0);
            if (touch1.phase == TouchPhase.Began)
            {
                startMoveTime = Time.realtimeSinceStartup;

                startMousePosition = touch1.position;

                // Resets the drag baseline to the current camera position. Clearing isForceMove
                // stops any fling in progress, so the new drag takes over at once.
                oldPos = mainCameraTrans.position;
                newX = oldPos.x;
                newY = oldPos.y;
                oldMousePosX = touch1.position.x;
                oldMousePosY = touch1.position.y;
                forcePos = oldPos;
                targetPos = mainCameraTrans.position;
                isForceMove = false;

                isBeginMove = true;
                MoveState = 0;
                singleFingerId = touch1.fingerId;
            }
            // isBeginMove is false after a pinch unless the pinch handoff below set it, so a
            // leftover finger only pans once a drag has properly begun.
            if (touch1.phase == TouchPhase.Moved && isBeginMove)
            {
                CheckMoveDeltaMobile();
            }

            if (touch1.phase == TouchPhase.Ended && isBeginMove)
            {
                endMousePosition = touch1.position;
                // Swipe speed in pixels per second, e.g. 300 px in 0.2 s gives 1500.
                moveTime = Time.realtimeSinceStartup - startMoveTime;
                moveDistance = Vector3.Distance(startMousePosition, endMousePosition);
                moveForce = moveDistance / moveTime;

                if (isDelta)
                {
                    // Throws the camera opposite the swipe direction. At the smallest size on a
                    // 1280x720 screen, a swipe to the right at 1500 px/s moves forcePos 15 units
                    // left of targetPos.
                    forcePos.x = targetPos.x - (endMousePosition - startMousePosition).normalized.x * (orthographicSize / minCameraSize) / viewPortScaleX * moveForce / 100;
                    forcePos.y = targetPos.y - (endMousePosition - startMousePosition).normalized.y * (orthographicSize / minCameraSize) / viewPortScaleY * moveForce / 100;
                }
                else
                {
                    // Uses the finger's movement since the last drag step, scaled by swipe speed.
                    // A 20 px last step at 1500 px/s gives 0.2 * 15 = 3 units at the smallest
                    // size.
                    forceX = touch1.position.x - oldMousePosX;
                    forceY = touch1.position.y - oldMousePosY;
                    forcePos.x = targetPos.x - forceX / 100 * (orthographicSize / minCameraSize) / viewPortScaleX * moveForce / 100;
                    forcePos.y = targetPos.y - forceY / 100 * (orthographicSize / minCameraSize) / viewPortScaleY * moveForce / 100;
                }

                singleFingerId = -1;

                MoveState = 3;
                isBeginMove = false;
                state = "moveForce:" + moveForce + "\n moveDistance:" + moveDistance + " moveTime:" + moveTime;
            }
        }

        if (Input.touchCount == 2)
        {
            touch1 = Input.GetTouch(0);
            touch2 = Input.GetTouch(1);
            // A new finger in either slot restarts the pinch. It records the finger spacing and
            // the size to scale from, and stops the single-finger drag.
            if (touch1.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began)
            {
                oldLength = Vector3.Distance(touch1.position, touch2.position);
                orthographicSize = mainCamera.orthographicSize;
                fingerId1 = touch1.fingerId;
                fingerId2 = touch2.fingerId;
                oldMousePosX = touch1.position.x;
                oldMousePosY = touch1.position.y;

                oldPos = mainCameraTrans.position;
                targetPos = mainCameraTrans.position;
                newX = oldPos.x;
                newY = oldPos.y;

               
                isShrink = true;
                isBeginMove = false;
            }

            if (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved)
            {
                // If either touch is not one of the pair recorded at Began, the method returns.
                // That also skips the easing and clamping at the end of Update for this frame.
                if (touch1.fingerId != fingerId1 && touch1.fingerId != fingerId2)
                {
                    return;
                }
                if (touch2.fingerId != fingerId1 && touch2.fingerId != fingerId2)
                {
                    return;
                }

                float nowLength = Vector3.Distance(touch1.position, touch2.position);
                // Spreading the fingers shrinks the size, scaled by the current zoom. At size 7.2
                // on a 1280-wide screen, spreading by 50 px gives -0.5 * 2 + 7.2 = 6.2, then the
                // result is clamped to 3.6..8.6.
                float nowOrthographicSize = (oldLength - nowLength) / 100f * (orthographicSize / minCameraSize) / viewPortScaleX + orthographicSize;
                nowOrthographicSize = Mathf.Max(nowOrthographicSize, minCameraSize);
                nowOrthographicSize = Mathf.Min(nowOrthographicSize, maxCameraSize);
                // Lerp clamps t to 1, so with sizeSpeed 80 at 60 fps (t about 1.33) the size jumps
                // straight to the new value.
                mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, nowOrthographicSize, Time.deltaTime * sizeSpeed);
                // The baseline moves to this frame's spacing, so each frame applies only the
                // change since the previous frame.
                oldLength = nowLength;
                orthographicSize = mainCamera.orthographicSize;
            }
           
            if (isShrink)
            {
                if (touch1.phase == TouchPhase.Ended || touch2.phase == TouchPhase.Ended)
                {
                    fingerId1 = -1;
                    fingerId2 = -1;
                    isShrink = false;
                    state = " touchCount:" + Input.touchCount;
                    // When one finger of a pinch lifts while the other stays down, the survivor is
                    // handed to the single-finger drag. On later frames it never reports Began, so
                    // without this it could not pan.
                    if (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved
                        || touch1.phase == TouchPhase.Stationary || touch2.phase == TouchPhase.Stationary)
                    {
                        // The touch still down becomes touch1.
                        if (touch2.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Stationary)
                        {
                            touch1 = touch2;
                        }

                        startMoveTime = Time.realtimeSinceStartup;
                        startMousePosition = touch1.position;
                        state = " b touch1:" + touch1.phase;
                        state += "\n a touch1:" + touch1.phase;

                        oldPos = mainCameraTrans.position;
                        newX = oldPos.x;
                        newY = oldPos.y;
                        oldMousePosX = touch1.position.x;
                        oldMousePosY = touch1.position.y;
                        forcePos = oldPos;
                        isForceMove = false;

                        isBeginMove = true;
                        MoveState = 0;
                        singleFingerId = touch1.fingerId;
                        state = "moveForce:" + moveForce + "\n moveDistance:" + moveDistance + " moveTime:" + moveTime;
                    }
                }
            }
        }
        // Order matters here: drag easing, then fling easing, then the map clamp. The clamp
        // therefore sees the camera's final position for the frame and can reset both targets.
        MoveCameraTrans();
        MoveCameraForceTrans();
        CheckCameraSize();
    }

    private void CheckMoveDelta()
    {
        // Mouse version of the pan step. Each pixel moves the camera 1/100 unit times size over
        // minimum size, e.g. 100 px at size 7.2 on a 1280-wide screen moves it 2 units opposite
        // the drag.
        orthographicSize = mainCamera.orthographicSize;
        mouseX = Input.mousePosition.x - oldMousePosX;
        mouseY = Input.mousePosition.y - oldMousePosY;

        newX = newX - mouseX / 100f * (orthographicSize / minCameraSize) / viewPortScaleX;
        newY = newY - mouseY / 100f * (orthographicSize / minCameraSize) / viewPortScaleY;

        // Bounds are rebuilt from the current size, so a zoom between steps narrows or widens the
        // allowed range before the clamp.
        CheckCameraLimits();

        newX = Mathf.Min(CameraMax.x, newX);
        newX = Mathf.Max(CameraMin.x, newX);

        newY = Mathf.Min(CameraMax.y, newY);
        newY = Mathf.Max(CameraMin.y, newY);

        targetPos.x = newX;
        targetPos.y = newY;

        // Keeps the fling target on the drag target, so MoveCameraForceTrans has nothing to do
        // until release sets a new forcePos.
        forcePos = targetPos;

        // The baseline becomes this frame's pointer, so the next step measures only new movement.
        oldMousePosX = Input.mousePosition.x;
        oldMousePosY = Input.mousePosition.y;

    }

    private void CheckMoveDeltaMobile()
    {
        // Same maths as CheckMoveDelta, but it reads touch1, which Update stored this frame.
        orthographicSize = mainCamera.orthographicSize;
        mouseX = touch1.position.x - oldMousePosX;
        mouseY = touch1.position.y - oldMousePosY;

        newX = newX - mouseX / 100f * (orthographicSize / minCameraSize) / viewPortScaleX;
        newY = newY - mouseY / 100f * (orthographicSize / minCameraSize) / viewPortScaleY;

        CheckCameraLimits();

        newX = Mathf.Min(CameraMax.x, newX);
        newX = Mathf.Max(CameraMin.x, newX);

        newY = Mathf.Min(CameraMax.y, newY);
        newY = Mathf.Max(CameraMin.y, newY);

        targetPos.x = newX;
        targetPos.y = newY;

        forcePos = targetPos;

        oldMousePosX = touch1.position.x;
        oldMousePosY = touch1.position.y;
    }

    private void MoveCameraTrans()
    {
        // Paused during a fling, so the two easings never fight over the camera.
        if(!isForceMove)
        {
            resDis = Vector3.Distance(mainCameraTrans.position, targetPos);
            if (resDis > 0.001f)
            {
                // With moveSpeed 80 at 60 fps, t is about 1.33, and Lerp's clamp to 1 puts the
                // camera on targetPos in one step.
                mainCameraTrans.position = Vector3.Lerp(mainCameraTrans.position, targetPos, Time.deltaTime * moveSpeed);
                isMove = true;

                MoveState = 1;
            }
            else
            {
                // The snap and the clearing of isMove happen once per arrival; clearing isMove is
                // what allows the fling easing to start.
                if (isMove)
                {
                    mainCameraTrans.position = targetPos;
                    MoveState = 2;
                    isMove = false;
                    Debug.Log("Move complete");
                    resDis = 0;
                }
            }
        }
    }

    private void MoveCameraForceTrans()
    {
        // Runs only when no drag is active and the drag easing has settled, so a fling starts
        // after the camera reaches the last drag target.
        if (!isBeginMove && !isMove)
        {
            forceResDis = Vector3.Distance(mainCameraTrans.position, forcePos);
            if (forceResDis > 0.001f)
            {
                // With forceSpeed 5 at 60 fps, t is about 0.083, so the camera covers roughly 8%
                // of the remaining distance each frame.
                mainCameraTrans.position = Vector3.LerpUnclamped(mainCameraTrans.position, forcePos, Time.deltaTime * forceSpeed);
                isForceMove = true;

                MoveState = 4;
            }
            else
            {
                if (isForceMove)
                {
                    mainCameraTrans.position = forcePos;
                    // The drag target is moved to the resting point so MoveCameraTrans does not
                    // pull the camera back afterwards.
                    targetPos = mainCameraTrans.position;

                    MoveState = 5;
                    isForceMove = false;
                    forceResDis = 0;
                    Debug.Log("Force complete");
                }
            }
        }
    }

    private void CheckScrollWheel()
    {
        float nowOrthographicSize = mainCamera.orthographicSize - Input.mouseScrollDelta.y;
        nowOrthographicSize = Mathf.Max(nowOrthographicSize, minCameraSize);
        nowOrthographicSize = Mathf.Min(nowOrthographicSize, maxCameraSize);
        mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, nowOrthographicSize, Time.deltaTime * sizeSpeed);

    }

    private void CheckCameraSize()
    {
        isLimit = false;
        // At the largest default size, 12.8 - 8.6 = 4.2, so the camera centre's y is held within
        // plus or minus 4.2.
        maxY = bgHeight / 2 - mainCamera.orthographicSize;
        // A view wider than the map has no room to pan: 0 keeps it centred.
        maxX = Mathf.Max(0, bgWidth / 2 - whRatio * mainCamera.orthographicSize);

        limitX = mainCameraTrans.position.x;
        limitY = mainCameraTrans.position.y;

        // Each axis is clamped to the nearer edge, keeping its sign.
        if (Mathf.Abs(mainCameraTrans.position.x ) > maxX)
        {
            isLimit = true;
            limitX = mainCameraTrans.position.x > 0 ? maxX : -maxX;
        }
        if (Mathf.Abs(mainCameraTrans.position.y) > maxY)
        {
            isLimit = true;
            limitY = mainCameraTrans.position.y > 0 ? maxY : -maxY;
        }

        mainCameraTrans.position = new Vector3(limitX, limitY, mainCameraTrans.position.z);

        // After a clamp, both targets are moved to the clamped position so neither easing pushes
        // the camera back outside.
        if(isLimit)
        {
            targetPos = mainCameraTrans.position;
            forcePos = mainCameraTrans.position;
        }
    }

    public void OnMouseDown()
    {
        // The mouse handlers run only in the Windows editor; on devices the touch path in Update
        // is used instead.
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            return;
        }

        if (!isInit)
        {
            return;
        }
        // Mirrors the single-touch Began: it records the baseline and stops any fling.
        isBeginMove = true;
        startMoveTime = Time.realtimeSinceStartup;
        startMousePosition = Input.mousePosition;

        oldMousePosX = Input.mousePosition.x;
        oldMousePosY = Input.mousePosition.y;
        oldPos = mainCameraTrans.position;
        newX = mainCameraTrans.position.x;
        newY = mainCameraTrans.position.y;
        forcePos = oldPos;
        targetPos = mainCameraTrans.position;
        isForceMove = false;

        MoveState = 0;
    }

    public void OnMouseOver()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            return;
        }

        // Unity calls this only while the pointer is over this object's collider, so panning
        // pauses whenever the pointer leaves it.
        if (isBeginMove)
        {
            CheckMoveDelta();
        }
    }

    public void OnMouseUp()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
        {
            return;
        }

        endMousePosition = Input.mousePosition;
        moveTime = Time.realtimeSinceStartup - startMoveTime;
        moveDistance = Vector3.Distance(startMousePosition, endMousePosition);
        // Unlike the touch path, mouse release always uses the direction-only fling formula,
        // whatever isDelta is set to.
        moveForce = moveDistance / moveTime;
        forceX = Input.mousePosition.x - oldMousePosX;
        forceY = Input.mousePosition.y - oldMousePosY;
        forcePos.x = targetPos.x - (endMousePosition - startMousePosition).normalized.x * (orthographicSize / minCameraSize) / viewPortScaleX * moveForce / 100;
        forcePos.y = targetPos.y - (endMousePosition - startMousePosition).normalized.y * (orthographicSize / minCameraSize) / viewPortScaleY * moveForce / 100;
        Debug.Log("moveForce:" + moveForce + "\n moveDistance:" + moveDistance + " moveTime:" + moveTime);

        isBeginMove = false;

        MoveState = 3;
    }
}
