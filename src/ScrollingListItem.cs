/*
 * Base type for list entries: GetYSize drives ScrollingList layout, and Select/Deselect are called
 * as the selection changes.
 */
using UnityEngine;

public abstract class ScrollingListItem : MonoBehaviour
{
    public abstract float GetYSize();
    public abstract void Select();

    public abstract void Deselect();
}
