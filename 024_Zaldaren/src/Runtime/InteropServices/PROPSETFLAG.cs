using System;

namespace Zaldaren.Runtime.InteropServices;

[Flags]
public enum PROPSETFLAG : uint
{
    PROPSETFLAG_DEFAULT = 0,
    PROPSETFLAG_NONSIMPLE = 1,
    PROPSETFLAG_ANSI = 2,
    PROPSETFLAG_UNBUFFERED = 4,
    PROPSETFLAG_CASE_SENSITIVE = 8,
}
