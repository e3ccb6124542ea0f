using System;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// A range of characters in a rich edit control (EM_EXGETSEL, EM_EXSETSEL): from cpMin up to,
/// not including, cpMax; cpMax of -1 runs to the end.
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Sequential)]
public struct CHARRANGE
{
    public int cpMin;
    public int cpMax;

    public CHARRANGE(int min, int max)
    {
        cpMin = min;
        cpMax = max;
    }

    public CHARRANGE Clone() => new CHARRANGE(cpMin, cpMax);
}
