using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

[ComImport]
[Guid("00000139-0000-0000-C000-000000000046")]
[InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
public interface IEnumSTATPROPSTG
{
    [PreserveSig]
    int Next(uint celt, IntPtr rgelt, out uint pceltFetched);

    void Skip(uint celt);

    void Reset();

    void Clone(out IEnumSTATPROPSTG ppenum);
}
