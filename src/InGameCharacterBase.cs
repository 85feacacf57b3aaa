/*
 * Gives characters a home position and a walk back to it that marks the character as started and
 * then runs a caller's callback.
 */
using UnityEngine;

public abstract class InGameCharacterBase : CharacterBase
{
    public bool HasOfficiallyStarted;
    public Vector3 homePosition;

    public virtual void SetHomePosition(Vector3 newHomePosition)
    {
        homePosition = newHomePosition;
        transform.position = newHomePosition;
    }

    public virtual void SetHomePositionNoMove(Vector3 newHomePosition)
    {
        homePosition = newHomePosition;
    }

    public void RunToHomePosition(System.Action callback)
    {
        SetAnimation(AnimationToPoint.Walk, false);
        // iTween calls AtHome by name on this GameObject after the 2.25 s linear move, passing the
        // callback, so AtHome must stay public with this signature.
        iTween.MoveTo(gameObject,
                      iTween.Hash(
                          "position", homePosition,
                          "time", 2.25f,
                          "oncomplete", "AtHome",
                          "oncompletetarget", gameObject,
                          "oncompleteparams", callback,
                          "easetype", iTween.EaseType.linear
                          ));
    }

    public void AtHome(System.Action callback)
    {
        HasOfficiallyStarted = true;
        callback();
    }
}
