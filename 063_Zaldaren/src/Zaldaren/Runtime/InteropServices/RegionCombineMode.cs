using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// How CombineRgn combines two regions.
/// </summary>
public enum RegionCombineMode
{
    RGN_AND = 1, RGN_OR = 2, RGN_XOR = 3, RGN_DIFF = 4, DIFF = RGN_DIFF, RGN_COPY = 5,
}
