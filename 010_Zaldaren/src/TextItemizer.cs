// Plain stand-in for the natively compiled half of the GDI/Uniscribe text engine: the owner of a block's
// script itemization, of which ScriptItemizationPointer (h2cs_types.cs) calls resetPtr. The stand-in
// itemizes a block as one item (no Uniscribe ScriptItemize).
internal unsafe class TextItemizer : ScriptItemizationPointer
{
    public TextItemizer(ScriptItemization* p) : base(p)
    {
    }

    public void resetPtr(ScriptItemization* p)
    {
        Module1.delete(pointer, (ulong)sizeof(ScriptItemization));
        pointer = p;
    }
}
