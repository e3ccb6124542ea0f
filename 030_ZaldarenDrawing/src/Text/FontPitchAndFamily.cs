/*
 * Packs pitch into the low bits and family into the high nibble of one byte, so Modern (48) equals
 * Roman|Swiss; Default equals DontCare.
 */
using System;

namespace Zaldaren.Drawing.Text
{
    [Flags]
    public enum FontPitchAndFamily : byte
    {
        Default,
        Fixed = 1,
        Variable = 2,
        DontCare = 0,
        Roman = 16,
        Swiss = 32,
        Modern = 48,
        Script = 64,
        Decorative = 80
    }
}
