/*
 * Standard clipboard format numbers for metafile picture and enhanced metafile data.
 */
namespace Zaldaren.Runtime.InteropServices;

public enum ClipboardFormat : uint
{
    CF_METAFILEPICT = 3,
    CF_ENHMETAFILE = 0x000E
}
