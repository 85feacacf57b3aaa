using System;
using UnityEngine;

public class ItemFoundEventArgs : EventArgs
{
    public Vector3 Location;
    public InactiveInventoryItem Item;

    public ItemFoundEventArgs(Vector3 location, InactiveInventoryItem item)
    {
        this.Location = location;
        this.Item = item;
    }
}
