/// <summary>
/// Holds a type code, defaulting to -1, and integer x and y values.
/// </summary>
public class VirtualJewel
{
    public int type = -1;

    public int x;

    public int y;

    public VirtualJewel()
    {
    }
}
