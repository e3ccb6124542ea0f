/*
 * Lists compression levels with explicit values. Members are out of numeric order; Normal is 0.
 */
namespace Zaldaren.DataModel.Package
{
    public enum CompressionOption
    {
        Fast = 2,
        Maximum = 1,
        Normal = 0,
        NotCompressed = -1,
        SuperFast = 3,
    }
}
