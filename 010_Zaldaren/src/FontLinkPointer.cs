/// <summary>
/// Owns one reference to the MLang font-link object: the held reference is released (IUnknown's
/// Release, the third entry) before another pointer is stored.
/// </summary>
internal unsafe class FontLinkPointer : FontLinkPointerBase
{
    public void resetPtr(IMLangFontLink2* p)
    {
        IMLangFontLink2* old = pointer;
        if (old != null)
            ((delegate* unmanaged[Stdcall]<IMLangFontLink2*, uint>)old->lpVtbl[2])(old);
        pointer = p;
    }
}
