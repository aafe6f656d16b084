// Stand-in for the Unity engine's rendering parts: nothing is drawn, the values are kept.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, float> floats;

        public void SetFloat(string name, float value)
        {
            floats ??= new Dictionary<string, float>();
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            return floats != null && floats.TryGetValue(name, out float value) ? value : 0;
        }
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera;
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts = true;
    }

    public static class RectTransformUtility
    {
        // With no camera, the screen point less the rect's position.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = screenPoint - (Vector2)rect.position;
            return true;
        }
    }
}
