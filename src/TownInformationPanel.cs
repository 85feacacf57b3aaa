/*
 * Builds the town panel. InitialiseTo makes one level point per level and one amenity point per
 * amenity, parents each one under this panel, places it with GetPositionForTownPoint and then sets
 * it up through the point's own initialiser. Positions come from a centre, a spacer and a point
 * width, and only rows of one, two or three points can be placed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TownInformationPanel : MonoBehaviour {

    public TownPoint townPointPrefab;
    public TownPoint townLevelPointPrefab;

    public Vector3 _centreLevelPoint;
    public Vector3 _centreAmenetiesPoint;

    public Vector3 _pointSpacer;
    public Vector3 _levelPointSize = new Vector3(40, 0, 0);

    public void InitialiseTo(List<LevelDescriptor> levels, List<TownPointType> amenities)
    {
        // Numbering starts at 1 because GetPositionForTownPoint treats point 1 as the leftmost
        // slot.
        int i = 1;
        foreach (var item in levels)
        {
            var instance = (TownPoint) Instantiate(townLevelPointPrefab);
            instance.transform.parent = transform;
            instance.transform.position = GetPositionForTownPoint(i, levels.Count, true);
            // Keeps the x and y from the world placement and fixes the local depth at -2.
            instance.transform.localPosition = new Vector3(instance.transform.localPosition.x, instance.transform.localPosition.y, -2f);
            instance.InitialiseToLevel(item);
            i++;
        }

        i = 1;
        foreach (var item in amenities)
        {
            var instance = (TownPoint)Instantiate(townPointPrefab);
            instance.transform.parent = transform;
            instance.transform.position = GetPositionForTownPoint(i, amenities.Count, false);
            instance.transform.localPosition = new Vector3(instance.transform.localPosition.x, instance.transform.localPosition.y, -2f);
            instance.InitialiseToAmenity(item);
            i++;
        }
    }

    Vector3 GetPositionForTownPoint(int pointNumber, int totalNumber, bool isLevelPoint)
    {

        // Amenity points sit 45 units below the centre of the level row.
        var centrePoint = isLevelPoint ? _centreLevelPoint : _centreLevelPoint + new Vector3(0f, -45f, 0f);

        if (totalNumber == 1)
        {
            return centrePoint;
        }
        // Two points straddle the centre. For example, with a spacer of (5,0,0) and a size of
        // (40,0,0) they land at x = -25 and x = +25.
        if (totalNumber == 2)
        {
            if (pointNumber == 1)
            {
                return centrePoint - _pointSpacer - _levelPointSize/2f;    
            }
            else
            {
                return centrePoint + _pointSpacer + _levelPointSize / 2f;
            }
        }
        else if (totalNumber == 3)
        {

            
            // Three points put the middle one on the centre and the outer ones a full spacer plus
            // a width away, which is x = -45 and x = +45 with the same values.
            if (pointNumber == 1)                
            {
                return centrePoint - _pointSpacer - _levelPointSize;
            }
            else if (pointNumber == 2)
            {
                return centrePoint;
            }
            else
            {
                return centrePoint + _pointSpacer + _levelPointSize;
            }


        }

        // Any row of more than three points reaches this throw, which stops InitialiseTo partway
        // through.
        throw new Exception("Couldnt work out wehre to place the item");
    }

}
