// Stand-in for the Unity engine's Input: set for one frame by whoever plays the device's part.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        E,
        Alpha1,
        Alpha2,
        Alpha3,
        Alpha4,
        Alpha5,
        Alpha6,
        Alpha7,
        Alpha8,
        Alpha9,
        LeftShift,
        RightShift
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

        public static Vector2 axes;

        public static Vector3 mousePosition { get; set; }

        public static Vector2 mouseScrollDelta { get; set; }

        public static void Press(KeyCode key)
        {
            pressed.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        /// <summary>
        /// Same as GetKeyDown here: a key counts as held only in the frame it is pressed, while
        /// Unity's GetKey stays true for as long as the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static float GetAxisRaw(string axisName)
        {
            return axisName == "Horizontal" ? axes.x : axes.y;
        }

        internal static void Clear()
        {
            pressed.Clear();
            axes = default;
            mouseScrollDelta = default;
        }
    }
}
