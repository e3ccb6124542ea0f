/*
 * Three owners of native objects, each of which replaces its pointer through resetPtr. The object
 * it currently holds is released through Module1 before the new pointer is stored.
 */
using Zaldaren.Text.Platform;

internal class ScriptItemPointer : NativePointerBase
{
    #region Public Methods

    public unsafe void resetPtr(tag_SCRIPT_ITEM* p)
    {
        Module1.delete(this.nativePointer, 8ul);
        this.nativePointer = p;
    }

    /// <summary>
    /// The base constructor calls resetPtr on this, so constructing the holder stores p.
    /// </summary>
    public unsafe ScriptItemPointer(tag_SCRIPT_ITEM* p) : base(p)
    {

    }

    #endregion
}

internal class GlyphDataPointer : GlyphDataPointerBase
{
    #region Public Methods

    public unsafe GlyphDataPointer(GlyphData* p) : base(p)
    {
    }

    public unsafe void resetPtr(GlyphData* p)
    {
        GlyphData* pData  = this.pointer;
        // A null pointer skips both release calls, so resetting an empty holder only stores p.
        if (pData != null)
        {
            Module1.akj(pData);
            Module1.delete(pData, 144ul);
        }
        this.pointer = p;
    }

    #endregion
}

internal class CharDataPointer : CharBufferHandle
{
    #region Public Methods

    public unsafe CharDataPointer(CharData* p) : base(p)
    {
    }

    public unsafe void resetPtr(CharData* p)
    {
        CharData* pData = this.pointer;

        if (pData != null)
        {
            // aki runs on the object before delete releases its memory, the same order
            // GlyphDataPointer uses with akj.
            Module1.aki(pData);
            Module1.delete(pData, 128ul);
        }

        this.pointer = p;
    }

    #endregion
}
