using System;

namespace Zaldaren.IO.AlternateDataStream;

/// <summary>
/// The CreateFile flags used when a stream is opened.
/// </summary>
[Flags]
public enum EFileAttributes : uint
{
    None = 0,
    Overlapped = 0x40000000,
}
