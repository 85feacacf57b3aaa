/*
 * Holds a list of tutorial rooms and a tile string.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialPayload : MonoBehaviour
{
    public List<Room> TutorialRooms;
    public string TileString;
}
