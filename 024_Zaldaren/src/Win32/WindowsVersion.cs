/*
 * Lists Windows versions, tagging the four Windows 10 releases with version strings through the
 * Version attribute; Unknown, Win7, Win8, Win81 and Win10Latest carry none.
 */
using System;

namespace Zaldaren.Win32;

using Versions;

public enum WindowsVersion
{
    Unknown,

    Win7,

    Win8,

    Win81,

    [Version("10.0.10240")]
    Win10,

    [Version("10.0.10586")]
    Win10NovemberUpdate,

    [Version("10.0.14393")]
    Win10AnniversaryUpdate,

    [Version("10.0.15063")]
    Win10CreatorsUpdate,

    Win10Latest
}
