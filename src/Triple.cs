public class Triple<A, B, C>
{
    public A First;
    public B Second;
    public C Third;

    public Triple(A first, B second, C third)
    {
        this.First = first;
        this.Second = second;
        this.Third = third;
    }
}
