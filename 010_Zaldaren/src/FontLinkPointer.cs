// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: the owner of a font-link
// interface pointer, of which FontLinkPointerBase (Module1.cs) calls resetPtr. The stand-in links no fonts,
// so the pointer it holds stays null.
internal unsafe class FontLinkPointer : FontLinkPointerBase
{
    public void resetPtr(IMLangFontLink2* p)
    {
        pointer = p;
    }
}
