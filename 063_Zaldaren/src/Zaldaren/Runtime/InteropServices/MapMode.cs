using System;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Mapping modes of SetMapMode.
/// </summary>
public enum MapMode
{
    MM_TEXT = 1, Text = MM_TEXT, Pixels = MM_TEXT,
}
