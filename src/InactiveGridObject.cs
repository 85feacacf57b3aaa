/*
 * Data-only description of a grid tile, holding its tile name and the Type of its live
 * counterpart; subclasses build that live GameObject from a prefab, wired to an EventPublisher.
 */
using System;
using UnityEngine;

public abstract class InactiveGridObject : ScriptableObject
{
    public string _tileName;
    public Type _activeItemType;

    public string TileName
    {
        get
        {
            return _tileName;
        }
        set
        {
            _tileName = value;
        }
    }

    public Type ActiveItemType
    {
        get
        {
            return _activeItemType;
        }
        set
        {
            _activeItemType = value;
        }
    }

    public abstract GameObject CreateActive(GameObject _prefab, EventPublisher withPublisher);
}
