namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The GDI graphics modes (SetGraphicsMode); only the advanced mode lets a device context take
/// world transforms such as rotation.
/// </summary>
public enum GraphicsMode
{
    Compatible = 1,
    Advanced = 2,
}
