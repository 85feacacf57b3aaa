// Stand-in for Unity's Camera (UnityEngine), orthographic only: main, orthographicSize, rect
// (viewport), pixelWidth/Height, WorldToScreenPoint, ScreenToWorldPoint, ScreenPointToRay.
// Screen pixels have (0,0) at the bottom left, as in Unity.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
        public bool orthographic = true;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float nearClipPlane = 0.3f;

        // The first enabled camera tagged MainCamera in the scene, else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (Object o in Engine.FindAll(typeof(Camera)))
                {
                    var cam = (Camera)o;
                    if (!cam.enabled)
                        continue;
                    if (cam.gameObject.tag == "MainCamera")
                        return cam;
                    if (any == null)
                        any = cam;
                }
                return any;
            }
        }

        float PixelW { get { return rect.width * Screen.width; } }
        float PixelH { get { return rect.height * Screen.height; } }

        public int pixelWidth { get { return (int)PixelW; } }
        public int pixelHeight { get { return (int)PixelH; } }

        public float aspect { get { return PixelH == 0f ? 1f : PixelW / PixelH; } }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Transform.Inverse(transform.rotation) * (position - transform.position);
            float halfH = orthographicSize, halfW = orthographicSize * aspect;
            float x = rect.x * Screen.width + (local.x / halfW + 1f) * 0.5f * PixelW;
            float y = rect.y * Screen.height + (local.y / halfH + 1f) * 0.5f * PixelH;
            return new Vector3(x, y, local.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float halfH = orthographicSize, halfW = orthographicSize * aspect;
            float lx = ((position.x - rect.x * Screen.width) / PixelW * 2f - 1f) * halfW;
            float ly = ((position.y - rect.y * Screen.height) / PixelH * 2f - 1f) * halfH;
            return transform.position + transform.rotation * new Vector3(lx, ly, position.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(origin, transform.forward);
        }
    }
}
