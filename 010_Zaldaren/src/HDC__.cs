/// <summary>
/// The native device-context handle type (windef.h's DECLARE_HANDLE(HDC)); the engine passes
/// HDC__* where Win32 takes an HDC.
/// </summary>
public struct HDC__
{
    public int unused;
}
