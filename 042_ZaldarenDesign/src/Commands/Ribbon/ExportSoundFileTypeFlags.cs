/*
 * Sound export file types as flags; Mp3 | Wav = 3 asks for both.
 */
using System;

namespace Zaldaren.Design.Commands.Ribbon
{
    [Flags]
    public enum ExportSoundFileTypeFlags
    {
        Mp3 = 1,
        Wav = 2,
    }
}
