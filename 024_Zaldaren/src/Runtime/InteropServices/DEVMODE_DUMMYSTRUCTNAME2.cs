/*
 * Sequential layout keeps display position, orientation and fixed-output fields in native order.
 */
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct DEVMODE_DUMMYSTRUCTNAME2
{
    public POINT dmPosition;
    public uint dmDisplayOrientation;
    public uint dmDisplayFixedOutput;
}
