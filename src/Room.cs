/*
 * Holds a room's background sprite and its component and door anchors, and reports one fixed room
 * size.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
    public tk2dSprite _backgroundSprite;
    public Transform[] componentLocations;
    public Transform doorLocation;

    void Start()
    {

    }

    void Update()
    {

    }

    internal float GetSize()
    {
        return 64.16666667f;
    }
}
