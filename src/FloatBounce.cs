using UnityEngine;

public class FloatBounce : MonoBehaviour
{
    public float height = 3f;
    public float period = 1.5f;

    private float elapsed;
    private float lastOffset;

    void Update()
    {
        elapsed += Time.deltaTime;
        float offset = height * Mathf.Sin(elapsed / period * 2f * Mathf.PI);
        transform.position += Vector3.up * (offset - lastOffset);
        lastOffset = offset;
    }
}
