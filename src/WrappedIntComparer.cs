using System.Collections.Generic;

// Compares ints without boxing (dictionaries keyed by column index).
public class WrappedIntComparer : IEqualityComparer<int>
{
    public bool Equals(int x, int y)
    {
        return x == y;
    }

    public int GetHashCode(int obj)
    {
        return obj;
    }
}
