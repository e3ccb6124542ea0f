namespace Zaldaren.SwfGen
{
    /// <summary>
    /// The values are explicit. Default is 0, so it is what a new, uninitialised value holds.
    /// </summary>
    public enum SwfCompression
    {
        Default = 0,
        Compressed = 1,
        Uncompressed = 2,
        // The names the interop assembly's callers use: None leaves the compression as it is.
        None = Default,
        Zlib = Compressed,
    }
}
