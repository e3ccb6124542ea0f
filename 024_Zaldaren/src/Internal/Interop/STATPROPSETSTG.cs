/*
 * Mirrors the COM STATPROPSETSTG property-set record. Keep the field order as it is, because the
 * default sequential layout matches the native struct.
 */
using System;
using System.Runtime.InteropServices.ComTypes;

namespace Zaldaren.Internal.Interop;

internal struct STATPROPSETSTG
{
    private readonly Guid fmtid;

    private readonly Guid clsid;

    private readonly uint grfFlags;

    private readonly FILETIME mtime;

    private readonly FILETIME ctime;

    private readonly FILETIME atime;

    private readonly uint dwOSVersion;
}
