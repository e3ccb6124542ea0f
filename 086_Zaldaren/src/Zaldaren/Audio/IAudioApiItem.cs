/*
 * Declares an item with a read-only Guid and wave file name, and a settable start offset in
 * milliseconds.
 */
using System;

namespace Zaldaren.Audio
{
    public interface IAudioApiItem
    {
        Guid Guid { get; }
        string WaveFilename { get; }
        int AudioStartAtMilliseconds { get; set; }
    }
}
