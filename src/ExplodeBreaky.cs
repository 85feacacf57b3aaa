using System.Collections.Generic;
using UnityEngine;

// The pieces of a broken tile: each child flies out from the explosion point, falls, and the
// whole thing is gone after lifeTime. A smash sets the point and force; a board break uses
// a small burst from just below the tile.
public class ExplodeBreaky : MonoBehaviour
{
    public Vector3 definedExplosionPoint;
    public float definedExplosionForce;

    public float defaultForce = 60f;
    public float gravity = 250f;
    public float lifeTime = 1f;

    private List<Transform> pieces = new List<Transform>();
    private List<Vector3> velocities = new List<Vector3>();

    void Start()
    {
        float force = definedExplosionForce;
        Vector3 point = definedExplosionPoint;
        if (force == 0f)
        {
            force = defaultForce;
            point = transform.position + Vector3.down * 4f;
        }

        foreach (Transform piece in transform)
        {
            Vector3 away = piece.position - point;
            away.z = 0f;
            if (away == Vector3.zero)
            {
                away = Vector3.up;
            }
            pieces.Add(piece);
            velocities.Add(away.normalized * force);
        }

        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        for (int i = 0; i < pieces.Count; i++)
        {
            velocities[i] += Vector3.down * gravity * Time.deltaTime;
            pieces[i].position += velocities[i] * Time.deltaTime;
        }
    }
}
