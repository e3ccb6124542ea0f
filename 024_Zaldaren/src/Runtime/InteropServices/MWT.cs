namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// How an EMR_MODIFYWORLDTRANSFORM record combines its transform with the current one.
    /// </summary>
    public enum MWT : uint
    {
        IDENTITY = 1,
        LEFTMULTIPLY = 2,
        RIGHTMULTIPLY = 3,
        SET = 4
    }
}
