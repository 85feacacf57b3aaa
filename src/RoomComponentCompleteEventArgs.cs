using System;

public class RoomComponentCompleteEventArgs : EventArgs
{
    public RoomComponent ComponentCompleted;
    public float CompleteTime;

    public RoomComponentCompleteEventArgs(RoomComponent componentCompleted, float completeTime)
    {
        this.ComponentCompleted = componentCompleted;
        this.CompleteTime = completeTime;
    }
}
