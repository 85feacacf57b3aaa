/*
 * Holds a town's amenity list and its name, which is exposed read-only.
 */
using System.Collections.Generic;
using UnityEngine;

public class Town : MonoBehaviour
{
    public List<TownPointType> _townAmenities;
    public string _townName;

    public string TownName
    {
        get { return _townName; }
    }
    
}
