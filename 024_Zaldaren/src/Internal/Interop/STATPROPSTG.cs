/*
 * Mirrors the COM STATPROPSTG entry. Its name marshals as a pointer to a null-terminated UTF-16
 * string.
 */
using Zaldaren.Internal.WindowsBase;
using System.Runtime.InteropServices;

namespace Zaldaren.Internal.Interop;

internal struct STATPROPSTG
{
    [MarshalAs(UnmanagedType.LPWStr)]
    private readonly string lpwstrName;

    private readonly uint propid;

    private readonly VARTYPE vt;
}
