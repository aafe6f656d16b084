// Stand-in for the Unity engine's 2D physics: a body that moves at once and a circle collider.
namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 position => transform.position;

        public void MovePosition(Vector2 position)
        {
            transform.position = position;
        }
    }

    public class Collider2D : Behaviour
    {
        public float radius;
        public bool isTrigger;
    }
}
