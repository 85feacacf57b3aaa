/*
 * Button component that forwards each click, hold and release to an IGUIHandler, passing its own
 * GameObject so one handler can tell several buttons apart.
 */
using UnityEngine;

public class Button : MonoBehaviour, IClickable
{
    public IGUIHandler myHandler;

    void Start()
    {
        if (myHandler == null)
        {
            myHandler = this.GetObjectOfType<IGUIHandler>();
        } 
    }

    public void Click(Vector3 position)
    {
        myHandler.NotifyClick(gameObject);
    }

    public void HeldDown(Vector3 position)
    {
        myHandler.NotifyHeldDown(gameObject);
    }

    public void Released(Vector3 position)
    {
        myHandler.NotifyReleased(gameObject);
    }
}
