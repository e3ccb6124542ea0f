/// <summary>
/// Win32 XFORM: the world transform of a device context (24 bytes).
/// </summary>
public struct tagXFORM
{
    public float eM11;
    public float eM12;
    public float eM21;
    public float eM22;
    public float eDx;
    public float eDy;
}
