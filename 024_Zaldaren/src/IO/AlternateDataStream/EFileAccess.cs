using System;

namespace Zaldaren.IO.AlternateDataStream;

/// <summary>
/// The generic access rights CreateFile takes.
/// </summary>
[Flags]
public enum EFileAccess : uint
{
    None = 0,
    GenericAll = 0x10000000,
    GenericExecute = 0x20000000,
    GenericWrite = 0x40000000,
    GenericRead = 0x80000000,
}
