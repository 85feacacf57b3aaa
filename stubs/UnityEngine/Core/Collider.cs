// Stand-in for Unity's Collider, BoxCollider, Rigidbody and Physics (UnityEngine): box colliders
// that can be enabled or not, world bounds, and Physics.Raycast hitting the nearest enabled
// collider of an active scene object. The engine raises OnTriggerEnter/Stay/Exit (see
// Engine.Triggers) only where one of the pair has a Rigidbody on itself or a parent.
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;

        public virtual Bounds bounds
        {
            get { return Engine.WorldBox(transform, Vector3.zero, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center = Vector3.zero;
        public Vector3 size = Vector3.one;

        public override Bounds bounds
        {
            get { return Engine.WorldBox(transform, center, size); }
        }
    }

    // No dynamics: it only marks the object, and its children's colliders, as a body for triggers.
    public class Rigidbody : Component
    {
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            return Engine.Raycast(ray, distance, out hitInfo);
        }
    }
}
