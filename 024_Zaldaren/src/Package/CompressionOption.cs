/*
 * Compression levels with explicit values; NotCompressed is -1 and Normal, at 0, is the default.
 */
namespace Zaldaren.Package;

public enum CompressionOption
{
    Fast = 2,
    Maximum = 1,
    Normal = 0,
    NotCompressed = -1,
    SuperFast = 3
}
