// Stand-in for part of the Unity engine: Input, whose state the host sets (Input.Set*), KeyCode, Touch, TouchPhase.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
        KeypadEnter = 271,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
        JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
        JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
        JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
        JoystickButton18, JoystickButton19,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>(), prevKeys = new HashSet<KeyCode>();
        static readonly HashSet<string> buttons = new HashSet<string>(), prevButtons = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static Touch[] _touches = new Touch[0];
        static string[] joysticks = new string[0];

        public static Vector3 mousePosition { get; private set; }

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !prevKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && prevKeys.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        // An axis set by the host, else the default Input Manager's keys: arrows and A/D, W/S.
        public static float GetAxis(string axisName) => axisName != null && axes.TryGetValue(axisName, out float v) && v != 0 ? v
            : axisName == "Horizontal" ? KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A)
            : axisName == "Vertical" ? KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S) : 0f;
        static float KeyAxis(KeyCode arrow, KeyCode letter) => GetKey(arrow) || GetKey(letter) ? 1f : 0f;
        /// <summary>
        /// GetAxisRaw gives the same value as GetAxis in this stub, so a key axis jumps straight to
        /// -1, 0 or 1. In Unity, GetAxis smooths keyboard axes over several frames and only
        /// GetAxisRaw is unsmoothed. An axis name that is null or was never set gives 0 here, while
        /// Unity throws an ArgumentException for a name not set up in the Input Manager.
        /// </summary>
        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        /// <summary>
        /// A button name that is null or was never set gives false in this stub, unlike Unity,
        /// which throws an ArgumentException for a button not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) => buttonName != null && buttons.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => GetButton(buttonName) && !prevButtons.Contains(buttonName);
        public static bool GetButtonUp(string buttonName) => buttonName != null && !buttons.Contains(buttonName) && prevButtons.Contains(buttonName);

        public static int touchCount => _touches.Length;
        public static Touch GetTouch(int index) => _touches[index];
        public static Touch[] touches => (Touch[])_touches.Clone();
        public static string[] GetJoystickNames() => (string[])joysticks.Clone();

        // ---- host API ----
        public static void SetKey(KeyCode key, bool down) { if (down) keys.Add(key); else keys.Remove(key); }
        public static void SetMouseButton(int button, bool down) => SetKey(KeyCode.Mouse0 + button, down);
        public static void SetMousePosition(Vector3 p) { mousePosition = p; }
        public static void SetAxis(string name, float value) { axes[name] = value; }
        public static void SetButton(string name, bool down) { if (down) buttons.Add(name); else buttons.Remove(name); }
        public static void SetTouches(params Touch[] touches) { _touches = touches == null ? new Touch[0] : (Touch[])touches.Clone(); }
        public static void SetJoystickNames(params string[] names) { joysticks = names == null ? new string[0] : (string[])names.Clone(); }

        // End of frame: the current state becomes "previous", so Down/Up last one frame.
        internal static void EndFrame()
        {
            prevKeys.Clear(); prevKeys.UnionWith(keys);
            prevButtons.Clear(); prevButtons.UnionWith(buttons);
        }

        internal static void Reset()
        {
            keys.Clear(); prevKeys.Clear(); buttons.Clear(); prevButtons.Clear(); axes.Clear();
            _touches = new Touch[0]; joysticks = new string[0]; mousePosition = Vector3.zero;
        }
    }
}
