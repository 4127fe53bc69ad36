/*
 * Pans and zooms an orthographic camera over a background of known size, using single-finger
 * drags, two-finger pinches and, in the Windows editor, mouse clicks on this object's collider.
 * Init must run first: it stores the background size, the zoom range, the screen scaling and the
 * camera it finds by name, and until then Update does nothing. Input handlers only set goals:
 * targetPos for direct dragging, forcePos for the glide after release, and deltaSize for zoom.
 * Each frame Update eases the camera toward those goals. It then clamps the camera inside the
 * background and moves both position goals to the clamped spot.
 */
using System;
using UnityEngine;

/// <summary>
/// An exception that carries a message and an optional inner exception, passed straight to the base
/// constructors.
/// </summary>
[Serializable]
public class EventException : Exception
{
    public EventException(string message) : base(message) { }
    public EventException(string message, Exception innerException) : base(message, innerException) { }
}

public class SceneBgComponent : MonoBehaviour
{

    #region CommonVarable
    public static string MOUSE_X = "Mouse X";
    public static string MOUSE_Y = "Mouse Y";
    /// <summary>
    /// Distance in screen pixels a touch must travel from its press point before a drag counts as a
    /// move; smaller motions leave the camera still and fire no OnMoveStart.
    /// </summary>
    public static float DRAG_LIMIT_PIX = 20f;

    /// <summary>
    /// Screen width over height, set in Init; half the visible world width is this times
    /// orthographicSize.
    /// </summary>
    float whRatio;
    /// <summary>
    /// Screen size relative to a 1280 by 720 reference: on a 1920 wide screen this is 1.5, so a 150
    /// pixel swipe pans as far as 100 pixels would at the reference.
    /// </summary>
    float viewPortScaleX;
    float viewPortScaleY;

    public float moveSpeed      = 15.0f;
    public float sizeSpeed      = 20.0f;
    public float forceSpeed     = 3f;
    public float clash          = 500;
    /// <summary>
    /// inertial motion move;
    /// </summary>    
    Vector3 oldPos;
    Vector3 newPos; 
    /// <summary>
    /// True from a press until the drag ends or a second finger lands; while true the inertial
    /// glide is held off.
    /// </summary>
    bool    isBeginMove;
    /// <summary>
    /// Chooses the glide formula in EndDrag: true uses the whole swipe's direction and speed with
    /// the stationary fade, false uses the last frame's finger offset times speed.
    /// </summary>
    bool    isDelta = true; 
    int     singleFingerId = -1;
    int     singleTouchId;
    /// <summary>
    /// touch;
    /// </summary>    
    Camera mainCamera;
    Transform mainCameraTrans;
    Vector3 targetPos = new Vector3();

    /// <summary>
    /// minCameraSize;
    /// maxCameraSize;
    /// </summary>

    float bgWidth, bgHeight, minCameraSize, maxCameraSize;

    /// <summary>
    /// right, left, top, botton;
    /// </summary>
    public Vector3 CameraMin = new Vector3();
    public Vector3 CameraMax = new Vector3();

    /// <summary>
    /// state; 
    /// </summary>
    string state = "NONE";
    /// <summary>
    /// A flag separate from Behaviour.enabled, which it hides by name; when false, Update returns
    /// before any input or easing, so the camera freezes.
    /// </summary>
    public bool enabled = true;

    Vector3 velocity = Vector3.one;
    Vector3 limitPosition = new Vector3();
    
    enum State
    {
        MOUSE_DOWN,
        MOVE,
        MOVE_OVER,
        MOUSE_UP,
        FORCE_MOVE,
        FORCE_OVER,
    }

    State currentState;

    public delegate void ChangeScaleCallback(float scale);
    public ChangeScaleCallback ChangeScaleCallBack;///change scene orthographicSize CallBack;

    public delegate void MoveCallback(float x, float y);
    public MoveCallback OnMoveStart;/// move event 
    public MoveCallback OnMove;
    public MoveCallback OnMoveOver;

    private bool isInit = false;
    #endregion

    #region MonoScript
    #region Logistics
    /// <summary>
    /// new function;
    /// </summary>
    void Update()
    {
        // Every field read below, mainCamera included, is set up by Init.
        if (!isInit)
            return;

        if (!enabled)
            return;

        // One finger drives a drag: press, move and release map to the three handlers, and
        // Stationary frames do nothing here.
        if (Input.touchCount == 1)
        {
            touch1 = Input.GetTouch(0);
            if (touch1.phase == TouchPhase.Began)
            {
                StartDrag();
            }
            if (touch1.phase == TouchPhase.Moved)
            {
                OnDrag();
            }
            if (touch1.phase == TouchPhase.Ended)
            {
                EndDrag();
            }
        }
        if (Input.touchCount == 2)
        {
            touch1 = Input.GetTouch(0);
            touch2 = Input.GetTouch(1);

            // A new second finger starts a pinch. It records the finger spacing, the size and both
            // finger ids, and clears isBeginMove so the one-finger drag ends without computing a
            // glide. A touch on UI returns from the whole Update, skipping this frame's easing.
            if (touch1.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began)
            {
                if (GameTools.IsOnUI())
                    return;
                
                oldLength = Vector3.Distance(touch1.position, touch2.position);
                orthographicSize = mainCamera.orthographicSize;

                fingerId1 = touch1.fingerId;
                fingerId2 = touch2.fingerId;

                oldMousePosX = touch1.position.x;
                oldMousePosY = touch1.position.y;

                oldPos =  mainCameraTrans.position;
                targetPos = mainCameraTrans.position;

                newX = oldPos.x;
                newY = oldPos.y;

                isShrink = true;
                isBeginMove = false;
            }

            if (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved)
            {
                /// just moit two same finger;
                if (touch1.fingerId != fingerId1 && touch1.fingerId != fingerId2)
                    return;
                // The move is ignored unless both current touches are the fingers that started the
                // pinch.
                if (touch2.fingerId != fingerId1 && touch2.fingerId != fingerId2)
                    return;

                if (!isShrink)
                    return;
                
                newLength = Vector3.Distance(touch1.position, touch2.position);

                // Zoom step from the change in spacing, scaled by the current zoom and screen
                // width. At minCameraSize on a 1280 wide screen, fingers spreading 100 pixels
                // further apart lower the size by 1, zooming in. SetDelta clamps it and applies it
                // at once.
                float tempSize = (oldLength - newLength) / 100f * (orthographicSize / minCameraSize) / viewPortScaleX + orthographicSize;

                SetDelta(tempSize, false);

                // Refreshed so the next Moved frame measures only its own change.
                oldLength = newLength;
                orthographicSize = mainCamera.orthographicSize;
            }


            // Lifting either finger ends the pinch. If the other finger is still down, a
            // one-finger drag restarts from it, with touch2 copied into touch1 when touch2 is the
            // one that remains.
            if (touch1.phase == TouchPhase.Ended || touch2.phase == TouchPhase.Ended) 
            {
                fingerId1 = -1;
                fingerId2 = -1;
                isShrink = false;

                if (touch1.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Moved
                    || touch1.phase == TouchPhase.Stationary || touch2.phase == TouchPhase.Stationary
                    || touch1.phase == TouchPhase.Began || touch2.phase == TouchPhase.Began)
                {
                    if (touch2.phase == TouchPhase.Moved || touch2.phase == TouchPhase.Stationary || touch2.phase == TouchPhase.Began)
                    {
                        touch1 = touch2;
                    }

                    StartDrag();
                }
            }
        }

        // The order is zoom easing, direct move, glide, then the bounds clamp last, so nothing
        // moved this frame can leave the background.
        DoSceneScale();
        MoveCameraTrans();
        MoveCameraForceTrans();
        CheckCameraSize();
    }

	/// <summary>
	/// e.g.transform scene bg pic
	/// </summary>
	void MoveCameraTrans()
	{
		// Skipped while a glide runs, so the camera is not snapped back to the older targetPos.
		if (!isForceMove)
		{
			resDis = Vector3.Distance(mainCameraTrans.position, targetPos);
			if (isMoveTween)
			{
				// With tweening the camera steps at most moveSpeed units per second: at 15 and 60
				// fps that is 0.25 units a frame, with a snap once it is within 0.005.
				if (resDis > 0.005f)
				{
					mainCameraTrans.position = Vector3.MoveTowards(
						mainCameraTrans.position,
						targetPos,
						Time.deltaTime * moveSpeed
						);
					isMove = true;
					currentState = State.MOVE;
				}
				else if (isMove)
				{
					mainCameraTrans.position = targetPos;
					currentState = State.MOVE_OVER;
					isMove = false;
					resDis = 0f;
				}
			}
			else {
				// Without tweening the camera jumps to targetPos, and isMove stays false, so the
				// glide below can start after release.
				mainCameraTrans.position = targetPos;
			}
		}
	}
	
	/// <summary>
	/// move the bg by inertia force;
	/// </summary>
	void MoveCameraForceTrans()
	{
		// Runs only when no drag is active and no tween is under way.
		if (!isBeginMove && !isMove)
		{
			forceResDis = Vector3.Distance(mainCameraTrans.position, forcePos);
			if (forceResDis > 0.005f)
			{
				// Each frame covers deltaTime times forceSpeed of the remaining gap, about 5
				// percent at 60 fps with speed 3, so the glide slows as it nears forcePos.
				mainCameraTrans.position = Vector3.LerpUnclamped(
					mainCameraTrans.position,
					forcePos,
					Time.deltaTime * forceSpeed
					);

				isForceMove = true;
				currentState = State.FORCE_MOVE;
			}
			else if (isForceMove)
			{
				mainCameraTrans.position = forcePos;
				// targetPos follows the glide's end so the direct move step does not pull the
				// camera back to the release point.
				targetPos = mainCameraTrans.position;
				currentState = State.FORCE_OVER;
				isForceMove = false;
				forceResDis = 0f;
			}
		}
	}
	#endregion

	int fingerId1;
    int fingerId2;

    Touch touch1;
    Touch touch2;

    

    /// <summary>
    /// just mouse down once,insert by touch;
    /// </summary>
    void StartDrag()
    {
        if (!isInit)
            return;

        if (!enabled)
            return;

        if (GameTools.IsOnUI())
            return;
                
        // Records the press point and time as the swipe start for inertia. Both goals are set to
        // the camera's position, so any running glide or tween stops where it is.
        startMousePosition = touch1.position;
        startMoveTime = Time.realtimeSinceStartup;

        oldPos = mainCameraTrans.position;
        newX = oldPos.x;
        newY = oldPos.y;

        oldMousePosition = startMousePosition;
        oldMousePosX = startMousePosition.x;
        oldMousePosY = startMousePosition.y;

        forcePos.x = oldPos.x;
        forcePos.y = oldPos.y;
        targetPos.x = oldPos.x;
        targetPos.y = oldPos.y;

        isForceMove = false;
        isBeginMove = true;
        currentState = State.MOUSE_DOWN;
    }
    /// <summary>
    /// move bg pic;
    /// move bg pic 
    /// </summary>
    void OnDrag()
    {
        if (!isInit)
            return;

        if (!enabled)
            return;

        if (isBeginMove && !isCheckMove)
        {
            tempMousePosition = touch1.position;
            startDistance = Vector3.Distance(tempMousePosition, oldMousePosition);

            // Nothing moves until the touch leaves a DRAG_LIMIT_PIX circle around the press point.
            // That crossing point then becomes the reference, so the jump across the threshold is
            // never applied to the camera.
            if (startDistance > DRAG_LIMIT_PIX)
            {
                oldMousePosition = tempMousePosition;
                oldMousePosX = tempMousePosition.x;
                oldMousePosY = tempMousePosition.y;

                isCheckMove = true;
                if (OnMoveStart != null)
                    OnMoveStart(newX, newY);
            }
        }

        if (isBeginMove && isCheckMove)
        {
            CheckMoveDelta();
        }
    }
    /// <summary>
    /// move bg ;
    /// </summary>
    void EndDrag()
    {
        if (!isInit)
            return;

        if (!enabled)
            return;

        if (!isBeginMove)
            return;

        // A glide is computed only if the drag passed the threshold; a tap just ends the drag.
        if (isCheckMove)
        {
            endMousePosition = touch1.position;
            moveTime = Time.realtimeSinceStartup - startMoveTime;
            moveDistance = Vector3.Distance(startMousePosition, endMousePosition);

            // Average speed in pixels per second since the press or the last sharp turn, e.g. 300
            // pixels in 0.5 s gives 600.
            moveForce = moveDistance / moveTime;

            /// is two fingers move; inertial vector error;.
            if (isDelta)
            {
                // Holding still before release fades the glide. Lerp clamps its factor, so 0.1 s
                // at rest gives 0.6, and 0.25 s or more gives 0, which means no glide.
                timeDelay = Mathf.Lerp(1f, 0f, stationaryTime * 4f);
                // The offset runs against the swipe. A horizontal 600 px/s swipe, with clash 500,
                // size at minCameraSize, a 1280 wide screen and no fade, puts forcePos 1.2 units
                // from targetPos. The offset is not clamped here; CheckCameraSize stops the glide
                // at the edge.
                forcePos.x = targetPos.x - (endMousePosition - startMousePosition).normalized.x * (orthographicSize / minCameraSize) / viewPortScaleX * moveForce / clash * timeDelay;
                forcePos.y = targetPos.y - (endMousePosition - startMousePosition).normalized.y * (orthographicSize / minCameraSize) / viewPortScaleY * moveForce / clash * timeDelay;
            }
            else
            {
                forceX = endMousePosition.x - oldMousePosX;
                forceY = endMousePosition.y - oldMousePosY;

                forcePos.x = targetPos.x - forceX / 100f * (orthographicSize / minCameraSize) / viewPortScaleX * moveForce / 100f;
                forcePos.y = targetPos.y - forceY / 100f * (orthographicSize / minCameraSize) / viewPortScaleY * moveForce / 100f;
            }
        }
        isBeginMove = false;
        isCheckMove = false;
        currentState = State.MOUSE_UP;

        if (OnMoveOver != null)
            OnMoveOver(endMousePosition.x, endMousePosition.y);
    }
    

    /// <summary>
    /// Mouse wheel zoom: each unit of scroll changes the size by one, clamped and applied at once
    /// by SetDelta.
    /// </summary>
    void CheckScrollWheel()
    {
        if (Input.mouseScrollDelta.y != 0.0f)
        {
            float tempSize = mainCamera.orthographicSize - Input.mouseScrollDelta.y;

            SetDelta(tempSize, false);
        }
    }

    float maxY, maxX;
    float limitX, limitY;
    bool isLimit;
    void CheckCameraSize()
    {
        isLimit = false;

        /// max min pos; 
        maxY = bgHeight / 2f - mainCamera.orthographicSize;
        // Half the visible width is whRatio times orthographicSize, so the camera edge stays
        // inside the background. If the view is wider than the background, maxX stays 0, centred.
        maxX = Mathf.Max(0f, bgWidth / 2f - whRatio * mainCamera.orthographicSize);

        // Starts from the current position and replaces only the axes out of bounds: bgHeight 20
        // and size 5 give maxY 5, so a camera at y 7 is set to 5.
        limitX = mainCameraTrans.position.x;
        limitY = mainCameraTrans.position.y;

        /// x;
        if (Mathf.Abs(mainCameraTrans.position.x) > maxX)
        {
            isLimit = true;
            limitX = mainCameraTrans.position.x > 0 ? maxX : -maxX;
        }

        /// y;
        if (Mathf.Abs(mainCameraTrans.position.y) > maxY)
        {
            isLimit = true;
            limitY = mainCameraTrans.position.y > 0 ? maxY : -maxY;
        }

        if (isLimit)
        {
            limitPosition.x = limitX;
            limitPosition.y = limitY;
            limitPosition.z = mainCameraTrans.position.z;

            mainCameraTrans.position = limitPosition;
            /// touch;
            forcePos.x = limitX;
            forcePos.y = limitY;
            targetPos.x = limitX;
            targetPos.y = limitY;
        }
    }
    #region callbasevoid
    /// <summary>
    /// move lib;
    /// </summary>
    /// <param name="newX"></param>
    /// <param name="newY"></param>
    public void TryMoveMainCamera(float newX, float newY)
    {
        // Limits are rebuilt from the current zoom on each call, since a smaller size lets the
        // camera travel further.
        CheckCameraLimits();

        // Clamps the request into CameraMin to CameraMax, e.g. x 9 with CameraMax.x 6.1 becomes
        // 6.1.
        newX = Mathf.Min(CameraMax.x, newX);
        newX = Mathf.Max(CameraMin.x, newX);
        newY = Mathf.Min(CameraMax.y, newY);
        newY = Mathf.Max(CameraMin.y, newY);

        targetPos.x = newX;
        targetPos.y = newY;

        forcePos.x = newX;
        forcePos.y = newY;

        if (OnMove != null)
            OnMove(newX, newY);
    }

    /// <summary>
    /// sceneScale 
    /// </summary>
    /// <param name="deltaSize"></param>
    public void SetDelta(float deltaSize, bool isTween=true)
    {
        ///change target scale
        deltaSize = Mathf.Max(deltaSize, minCameraSize);
        // Clamps the size to the zoom range, e.g. 10 becomes 8.6 with the default maximum; the
        // result is the goal DoSceneScale eases toward.
        deltaSize = Mathf.Min(deltaSize, maxCameraSize);
        this.deltaSize = deltaSize;

        // Applied now, DoSceneScale has no gap left to ease; ChangeScaleCallBack then fires only
        // if an earlier eased change was still pending.
        if (!isTween)
        {
            mainCamera.orthographicSize = this.deltaSize;
        }
    }
    /// <summary>
    /// do scene scale;
    /// </summary>
    public void DoSceneScale()
    {
        /// 滚轮修改范围;
        if (Mathf.Abs(mainCamera.orthographicSize - deltaSize) > 0.005)
        {
            // Closes deltaTime times sizeSpeed of the gap each frame, about a third at 60 fps with
            // speed 20.
            mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, deltaSize, Time.deltaTime * sizeSpeed);
            isChangeScale = true;
        }
        else if (isChangeScale)
        {
            // Snaps the last bit and fires ChangeScaleCallBack once per finished eased change.
            mainCamera.orthographicSize = deltaSize;

            if (ChangeScaleCallBack != null)
                ChangeScaleCallBack(deltaSize);
            isChangeScale = false;
        }
    }

    public void OnMouseDown()
    {
        // Unity calls these mouse handlers for this object's collider. They act only in the
        // Windows editor, where they copy the mouse position into touch1 so the touch drag code
        // runs with a mouse.
        if (Application.platform != RuntimePlatform.WindowsEditor)
            return;

        touch1.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        StartDrag();
    }

    public void OnMouseOver()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
            return;

        // OnMouseOver fires every frame the pointer is over the collider, but OnDrag moves nothing
        // unless a press started a drag.
        touch1.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        OnDrag();
    }

    public void OnMouseUp()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor)
            return;

        touch1.position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        EndDrag();
    }
    #endregion
    #endregion


    #region CommonFunctions
    private bool isMove;
	public bool isMoveTween;

	float resDis;
	float forceResDis;
	bool isForceMove;
	bool isShrink;
	bool isChangeScale;

    float mouseX, mouseY;
    float newX, newY;

    float oldLength;
    float orthographicSize;
    float newLength;

    float deltaSize;

    /// <summary>
    /// define move to update AoiObj;
    /// </summary>
    float oldMousePosX, oldMousePosY;


    /// <summary>
    /// move by inertia force;
    /// </summary>
    float stationaryTime = 0f;
    Vector3 oldPositionDelta, positionDelta;
    Vector3 oldMousePosition;
    bool startDrag = false;

    Vector3 startMousePosition, endMousePosition;
    float startMoveTime, moveTime, moveDistance, moveForce;
    float forceX, forceY;
    Vector3 forcePos = new Vector3();
    float startDistance;
    Vector3 tempMousePosition;
    bool isCheckMove;

    /// <param name="delay">if position change occur, delay inertia actoin; unit:second</param>
    float timeDelay;

    void CheckMoveDelta()
    {
        orthographicSize = mainCamera.orthographicSize;

        positionDelta = (Vector3)touch1.position - oldMousePosition;

        // A turn of more than about 32 degrees from the last frame resets the swipe start and
        // time, so the glide speed reflects only the last straight stretch. A zero delta
        // normalizes to zero and also resets it.
        if (Vector3.Dot(positionDelta.normalized, oldPositionDelta.normalized) < 0.85)
        {
            ///! accurate inertia action depend on the last significant swing position and time;
            startMousePosition = Input.mousePosition;
            startMousePosition = touch1.position;
            startMoveTime = Time.realtimeSinceStartup;
        }

        mouseX = positionDelta.x;
        mouseY = positionDelta.y;

        // Counts how long the finger has rested; EndDrag uses it to fade the glide.
        if (Mathf.Abs(mouseX) < 0.01f && Mathf.Abs(mouseY) < 0.01f)
        {
            stationaryTime += Time.deltaTime;
        }
        else
        {
            stationaryTime = 0f;
        }

        // Pixels become world units: at minCameraSize on a 1280 wide screen, 100 pixels pan one
        // unit, and twice the minimum size doubles that. Subtracting makes the background follow
        // the finger.
        newX = newX - mouseX / 100f * (orthographicSize / minCameraSize) / viewPortScaleX;
        newY = newY - mouseY / 100f * (orthographicSize / minCameraSize) / viewPortScaleY;

        TryMoveMainCamera(newX, newY);

        // Kept for the next frame's delta and turn check.
        oldMousePosition = touch1.position;
        oldPositionDelta = positionDelta;

        
        oldMousePosX = touch1.position.x;
        oldMousePosY = touch1.position.y;
    }

    void CheckCameraLimits()
    {
        orthographicSize = mainCamera.orthographicSize;
        // Same bounds as CheckCameraSize: half the background minus half the view. The x bound
        // floors at 0, so a background narrower than the view keeps x centred.
        CameraMax.x = Mathf.Max(0f, bgWidth / 2f - whRatio * orthographicSize);
        CameraMax.y = bgHeight / 2f - orthographicSize;

        CameraMin.x = -CameraMax.x;
        CameraMin.y = -CameraMax.y;
    }

    void InitCamera()
    {
        // Looks up a scene object named exactly MainCamera, only while no camera is held. Such an
        // object carrying a Camera must exist before Init, which reads its size next.
        if (mainCamera == null && GameObject.Find("MainCamera"))
        {
            mainCameraTrans = GameObject.Find("MainCamera").transform;
            mainCamera = mainCameraTrans.GetComponent<Camera>();

            forcePos = mainCameraTrans.position;

            targetPos = mainCameraTrans.position;
        }
    }
    /// <summary>
    /// move default; CameraTrans->BgTempMap;
    /// set CameraMaxAndMin;
    /// </summary>
    public void Init(float bgWidth, float bgHeight, float minCameraSize = 3.6f, float maxCameraSize = 8.6f)
    {
        this.bgWidth = bgWidth;
        this.bgHeight = bgHeight;
        this.minCameraSize = minCameraSize;
        this.maxCameraSize = maxCameraSize;
        // Screen is read here, as the engine allows no Screen reads in field initialisers.
        whRatio               = (float)Screen.width / Screen.height;
        viewPortScaleX        = Screen.width / 1280f;
        viewPortScaleY        = Screen.height / 720f;

        InitCamera();

        // The zoom goal starts at the current size, so DoSceneScale leaves it alone on the first
        // frame.
        deltaSize = mainCamera.orthographicSize;

        isInit = true;
    }
    #endregion
}
