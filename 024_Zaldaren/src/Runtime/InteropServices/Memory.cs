namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Raw memory copies between unmanaged blocks and pinned arrays.
/// </summary>
public static class Memory
{
    /// <summary>
    /// Copies <paramref name="count"/> bytes from <paramref name="source"/> to <paramref name="destination"/>.
    /// </summary>
    public static unsafe void Copy(void* source, void* destination, int count)
    {
        System.Buffer.MemoryCopy(source, destination, count, count);
    }
}
