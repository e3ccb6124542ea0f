namespace Zaldaren.Bridgewater.Player.Vector
{
    /// <summary>
    /// One path of a drawing path object, written as its "path" element; the kinds of path derive
    /// from it.
    /// </summary>
    public class bwPath : bwInfiniteLifetimeMarshalByRefObject
    {
    }
}
