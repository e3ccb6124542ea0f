/*
 * Writable audio asset adding waveform path data, a working wave string, original size and
 * modified date, a wait cursor flag and audio properties.
 */
using Zaldaren.Audio.Design;
using System.Drawing.Drawing2D;
using System;

namespace Zaldaren.Design;

public interface IMutableAudioAsset : IMutableMediaAsset
{
    #region properties
    PathData WavePathData { get; set; }

    string WorkingWave { get; set; }

    long OriginalSize { get; set; }

    DateTime OriginalDateModified { get; set; }

    bool ShowWaitCursor { get; set; }

    IAudioProperties AudioProperties { get; }
    #endregion
}
