using System.Collections.Generic;
using UnityEngine;

public class DungeonRegistry : MonoBehaviour
{
    /// <summary>
    /// Public, so Unity serialises it and shows it in the inspector.
    /// </summary>
    public List<Dungeon> _allDungeons;
    
    void Start()
    {
        CreateDungeons();
    }

    void CreateDungeons()
    {
                
    }

    // Update is called once per frame
    void Update()
    {

    }
}
