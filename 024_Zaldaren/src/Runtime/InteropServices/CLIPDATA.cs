/*
 * Clipboard data for a property value: size, format code and raw pointer.
 */
namespace Zaldaren.Runtime.InteropServices;

public struct CLIPDATA
{
    public uint cbSize;
    public int ulClipFmt;
    public unsafe byte* pClipData;
}
