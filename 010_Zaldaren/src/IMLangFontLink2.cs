/// <summary>
/// The native MLang font-link interface pointer the engine holds: a COM object is its table of
/// entry points (IUnknown's QueryInterface, AddRef and Release first).
/// </summary>
public unsafe struct IMLangFontLink2
{
    public void** lpVtbl;
}
