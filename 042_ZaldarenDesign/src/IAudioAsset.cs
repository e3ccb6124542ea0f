/*
 * An audio asset with playback: Play at a default or given volume, Stop, IsPlaying, and the
 * Playing and Stopped events. It also carries a working wave file and waveform path data for
 * drawing.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Audio.Design;
namespace Zaldaren.Design;

public interface IAudioAsset : IMediaAsset
{
    IAudioProperties AudioProperties { get; }

    bool IsPlaying { get; }

    string WorkingWave { get; }

    PathData WavePathData { get; }

    void Play();

    void Play(int volume);

    void Stop();

    /// <summary>
    /// Returns an audio asset and sets the deleteSound out flag.
    /// </summary>
    IAudioAsset Edit(out bool deleteSound);

    /// <summary>
    /// Returns a GraphicsPath sized to drawsize for the span between fromtime and totime.
    /// </summary>
    GraphicsPath GetWavePathData(Size drawsize, long fromtime, long totime);


    event EventHandler Playing;
    event EventHandler Stopped;
}
