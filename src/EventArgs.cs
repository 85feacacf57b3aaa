using System;

public class EventArgs<T> : EventArgs
{
    public T TheValue;

    public EventArgs(T value)
    {
        this.TheValue = value;
    }
}
