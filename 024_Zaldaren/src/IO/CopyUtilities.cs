namespace Zaldaren.IO;

/// <summary>
/// Shared settings of the stream copy loops.
/// </summary>
public static class CopyUtilities
{
    /// <summary>
    /// The buffer size of a copy: below the large object heap threshold.
    /// </summary>
    public const int DefaultCopyBufferSize = 81920;
}
