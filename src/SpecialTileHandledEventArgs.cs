using System;

public class SpecialTileHandledEventArgs : EventArgs
{
    public int x;
    public int y;

    public SpecialTileHandledEventArgs(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
