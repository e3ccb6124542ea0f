/*
 * Combinable output flags, one bit each: UseMultipleFiles | PathIsFilename is 0x05.
 */
namespace Zaldaren.SwfGen
{
    using System;

    [Flags]
    public enum FontOutputOptions
    {
        None = 0,
        UseMultipleFiles = 0x01,
        SkipExisiting = 0x02,
        PathIsFilename = 0x04,
        FirstCharacterCode = 0x08,
    }
}
