/*
 * Holds one background playlist's loop, fade, dip, volume and pause settings, plus the blocks
 * added in order through AddBackgroundAudioBlock. AudioMuxer applies Loop and Fade per playlist,
 * but only the first playlist's dip, volume and pause settings affect the mix.
 */
using Zaldaren.Configuration;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Publishing;
using Microsoft.VisualStudio.Threading;
using Serilog;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.MP4.Audio;

public sealed class BackgroundAudioPlaylist(bool loop, bool fade, bool dipForSlideAudio, int volumePercent, bool pauseForSlideVideo)
{
    private readonly List<AudioBlock> backgroundAudioBlocks = [];

    /// <summary>
    /// Callers get a read-only view; blocks can only be added through the internal method.
    /// </summary>
    public IReadOnlyCollection<AudioBlock> BackgroundAudioBlocks => backgroundAudioBlocks.AsReadOnly();
    public bool Loop { get; } = loop;
    public bool Fade { get; } = fade;
    public bool DipForSlideAudio { get; } = dipForSlideAudio;
    public int VolumePercent { get; } = volumePercent;
    public bool PauseForSlideVideo { get; } = pauseForSlideVideo;

    internal void AddBackgroundAudioBlock(AudioBlock block)
    {
        backgroundAudioBlocks.Add(block);
    }
}
