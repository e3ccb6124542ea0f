/*
 * Holds a byte count and a raw pointer to unmanaged blob data.
 */
namespace Zaldaren.Runtime.InteropServices;

public struct BLOBDATA
{
    public uint cbSize;
    public unsafe byte* pBlobData;
}
