// Stand-in for the game engine (UnityEngine): keys, touches and mouse, fed by the host between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pendingUp = new HashSet<KeyCode>();
        private static readonly List<Touch> touchList = new List<Touch>();
        private static readonly Dictionary<int, Vector2> lastTouchPositions = new Dictionary<int, Vector2>();
        private static readonly bool[] buttonDown = new bool[3];
        private static readonly bool[] buttonHeld = new bool[3];
        private static readonly bool[] buttonUp = new bool[3];
        private static GameObject mouseOver;
        private static GameObject mousePressed;

        public static Vector3 mousePosition { get; private set; }
        public static Vector2 mouseScrollDelta { get; private set; }

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        public static bool GetKey(KeyCode key) { return keysHeld.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return buttonDown[button]; }
        public static bool GetMouseButtonUp(int button) { return buttonUp[button]; }
        public static bool GetMouseButton(int button) { return buttonHeld[button]; }

        public static int touchCount
        {
            get { return touchList.Count; }
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static Touch[] touches
        {
            get { return touchList.ToArray(); }
        }

        /// <summary>Host: the key goes down in the next frame and comes up in the frame after.</summary>
        public static void TapKey(KeyCode key)
        {
            keysDown.Add(key);
            keysHeld.Add(key);
            pendingUp.Add(key);
        }

        /// <summary>Host: the touches of the next frame; deltaPosition comes from the finger's last position.</summary>
        public static void SetTouch(int fingerId, TouchPhase phase, Vector2 position)
        {
            Vector2 last;
            Touch t = new Touch();
            t.fingerId = fingerId;
            t.phase = phase;
            t.position = position;
            t.deltaPosition = lastTouchPositions.TryGetValue(fingerId, out last) && phase != TouchPhase.Began ? position - last : Vector2.zero;
            // tapCount is always 1 and deltaTime stays 0 in this stub, unlike the engine, where
            // tapCount counts quick repeated taps and deltaTime is the time since the touch last
            // changed.
            t.tapCount = 1;
            touchList.Add(t);
            lastTouchPositions[fingerId] = position;
            if (phase == TouchPhase.Ended || phase == TouchPhase.Canceled)
            {
                lastTouchPositions.Remove(fingerId);
            }
        }

        /// <summary>Host: moves the mouse for the next frame; pressed/released change button 0.</summary>
        public static void SetMouse(Vector3 position, bool? pressed)
        {
            mousePosition = position;
            if (pressed == true && !buttonHeld[0])
            {
                buttonDown[0] = true;
                buttonHeld[0] = true;
            }
            else if (pressed == false && buttonHeld[0])
            {
                buttonUp[0] = true;
                buttonHeld[0] = false;
            }
        }

        public static void SetScroll(Vector2 delta)
        {
            mouseScrollDelta = delta;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            keysUp.Clear();
            foreach (KeyCode k in pendingUp)
            {
                keysUp.Add(k);
                keysHeld.Remove(k);
            }
            pendingUp.Clear();
            touchList.Clear();
            for (int i = 0; i < 3; i++)
            {
                buttonDown[i] = false;
                buttonUp[i] = false;
            }
            mouseScrollDelta = Vector2.zero;
        }

        internal static void Clear()
        {
            EndFrame();
            keysUp.Clear();
            keysHeld.Clear();
            lastTouchPositions.Clear();
            buttonHeld[0] = false;
            mouseOver = null;
            mousePressed = null;
        }

        /// <summary>OnMouseEnter/Over/Exit/Down/Drag/Up to the scripts of the collider under the mouse.</summary>
        internal static void SendMouseMessages()
        {
            Camera cam = Camera.main;
            GameObject hit = cam == null ? null : Physics.PickObject(cam, mousePosition);
            if (mouseOver != null && mouseOver != hit)
            {
                SendToScripts(mouseOver, "OnMouseExit");
            }
            if (hit != null && mouseOver != hit)
            {
                SendToScripts(hit, "OnMouseEnter");
            }
            mouseOver = hit;
            if (hit != null)
            {
                SendToScripts(hit, "OnMouseOver");
                if (buttonDown[0])
                {
                    mousePressed = hit;
                    SendToScripts(hit, "OnMouseDown");
                }
            }
            if (mousePressed != null && buttonHeld[0] && !buttonDown[0])
            {
                SendToScripts(mousePressed, "OnMouseDrag");
            }
            // Only OnMouseUp is sent on release; the engine also sends OnMouseUpAsButton when the
            // button comes up over the object it went down on, which this stub never sends.
            if (mousePressed != null && buttonUp[0])
            {
                SendToScripts(mousePressed, "OnMouseUp");
                mousePressed = null;
            }
        }

        private static void SendToScripts(GameObject go, string message)
        {
            if (go == null) return;
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
            {
                if (mb.isActiveAndEnabled) Engine.Invoke(mb, message, null);
            }
        }
    }

    /// <summary>
    /// Holds only a few of the engine's key codes; the engine's enum has many more, such as the
    /// function keys and the shift keys.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        Mouse0 = 323, Mouse1, Mouse2
    }
}
