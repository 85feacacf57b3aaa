using System;
using UnityEngine;

// Something on screen that answers a tap (FingerInputManager raycasts taps onto it). A toggle
// button also shows its state with one of two sprites.
public class FingerTappable : MonoBehaviour
{
    public event EventHandler OnTap;

    public string onSpriteName;
    public string offSpriteName;

    public void Tap()
    {
        if (OnTap != null)
        {
            OnTap(this, EventArgs.Empty);
        }
    }

    public void ForceState(bool on)
    {
        GetComponent<tk2dSprite>().SetSprite(on ? onSpriteName : offSpriteName);
    }
}
