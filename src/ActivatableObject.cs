/*
 * Abstract base for components that a touch activates, updates and releases.
 */
using UnityEngine;

public abstract class ActivatableObject : MonoBehaviour
{
    public abstract void Activate(Vector3 touchPoint);
    public abstract void UpdateActivate(Vector3 touchPoint);
    public abstract void Release();
}
