// Stand-in for FingerGestures (the touch/mouse gesture add-on): its static finger events, raised by the host's input.
using UnityEngine;

public static class FingerGestures
{
    public delegate void TapEventHandler(Vector2 fingerPos);
    public delegate void FingerDownEventHandler(int fingerIndex, Vector2 fingerPos);
    public delegate void FingerUpEventHandler(int fingerIndex, Vector2 fingerPos, float timeHeldDown);
    public delegate void FingerDragBeginEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 startPos);
    public delegate void FingerDragMoveEventHandler(int fingerIndex, Vector2 fingerPos, Vector2 delta);
    public delegate void FingerDragEndEventHandler(int fingerIndex, Vector2 fingerPos);

    public static event TapEventHandler OnTap;
    public static event FingerDownEventHandler OnFingerDown;
    public static event FingerUpEventHandler OnFingerUp;
    public static event FingerDragBeginEventHandler OnFingerDragBegin;
    public static event FingerDragMoveEventHandler OnFingerDragMove;
    public static event FingerDragEndEventHandler OnFingerDragEnd;

    // A new run of the player starts with no handlers (EngineHost.Reset).
    internal static void Reset()
    {
        OnTap = null;
        OnFingerDown = null;
        OnFingerUp = null;
        OnFingerDragBegin = null;
        OnFingerDragMove = null;
        OnFingerDragEnd = null;
    }

    // Host side: the example's input raises the gestures it has recognised.
    public static void RaiseTap(Vector2 fingerPos)
    {
        if (OnTap != null) OnTap(fingerPos);
    }

    public static void RaiseFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if (OnFingerDown != null) OnFingerDown(fingerIndex, fingerPos);
    }

    public static void RaiseFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        if (OnFingerUp != null) OnFingerUp(fingerIndex, fingerPos, timeHeldDown);
    }

    public static void RaiseDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        if (OnFingerDragBegin != null) OnFingerDragBegin(fingerIndex, fingerPos, startPos);
    }

    public static void RaiseDragMove(int fingerIndex, Vector2 fingerPos, Vector2 delta)
    {
        if (OnFingerDragMove != null) OnFingerDragMove(fingerIndex, fingerPos, delta);
    }

    public static void RaiseDragEnd(int fingerIndex, Vector2 fingerPos)
    {
        if (OnFingerDragEnd != null) OnFingerDragEnd(fingerIndex, fingerPos);
    }
}
