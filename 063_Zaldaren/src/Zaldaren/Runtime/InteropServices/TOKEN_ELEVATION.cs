namespace Zaldaren.Runtime.InteropServices;

public struct TOKEN_ELEVATION
{
    public uint TokenIsElevated;
}
