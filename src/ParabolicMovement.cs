using System.Collections;
using UnityEngine;

public class ParabolicMovement : MonoBehaviour
{
    public Vector3 Target;
    public float flightTime = 0.8f;
    public float arcHeight = 30f;

    public void DoAnimation(InactiveRoomMob mob)
    {
        StartCoroutine(Fly());
    }

    IEnumerator Fly()
    {
        Vector3 start = transform.position;
        float elapsed = 0;
        while (elapsed < flightTime)
        {
            float t = elapsed / flightTime;
            transform.position = Vector3.Lerp(start, Target, t) + Vector3.up * (arcHeight * 4f * t * (1f - t));
            yield return null;
            elapsed += Time.deltaTime;
        }

        transform.position = Target;

        Projectile projectile = GetComponent<Projectile>();
        if (projectile != null)
        {
            projectile.Hit();
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
