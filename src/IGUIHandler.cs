using UnityEngine;

public interface IGUIHandler
{
    void NotifyClick(GameObject clicked);
    void NotifyHeldDown(GameObject heldDown);
    void NotifyReleased(GameObject released);
}
