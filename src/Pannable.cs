using UnityEngine;

public class Pannable : MonoBehaviour
{
    // The object follows the finger: a drag of delta screen pixels moves it the same distance in the world.
    public void MoveBy(Vector2 delta)
    {
        float worldPerPixel = Camera.main.orthographicSize * 2f / Camera.main.pixelHeight;
        transform.position = transform.position + new Vector3(delta.x * worldPerPixel, delta.y * worldPerPixel, 0f);
    }
}
