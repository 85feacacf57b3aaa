// Stand-in for Unity's immediate-mode drawing (UnityEngine GUI, Gizmos): calls are accepted and draw nothing.
namespace UnityEngine
{
    public static class GUI
    {
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
        {
        }
    }

    public static class Gizmos
    {
        public static void DrawSphere(Vector3 center, float radius)
        {
        }
    }
}
