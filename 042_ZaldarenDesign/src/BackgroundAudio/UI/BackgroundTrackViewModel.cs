/*
 * Represents one row of the playlist editor, holding the track name, its duration and the audio
 * asset's Guid, and turning back into a BackgroundTrack on commit. Its position is not stored but
 * found by searching the parent's Tracks each time Index is read.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Undo;
using Zaldaren.Wpf;

namespace Zaldaren.Design.BackgroundAudio.UI;

/// <summary>
/// The <see cref="BackgroundTrackViewModel"/> class.
/// </summary>
/// <seealso cref="NotifyPropertyChangedSource" />
[SuppressMessage("Maintainability", "CA1508:Avoid dead conditional code", Justification = "They aren't dead!")]
public sealed class BackgroundTrackViewModel : NotifyPropertyChangedSource
{
    #region Private fields / properties

    private string name;
    private string? durationString;

    /// <summary>
    /// One-based position for display; a track missing from the parent's list has Index -1 and
    /// shows 0.
    /// </summary>
    public int DisplayIndex => Index + 1;

    public int Index => parentModel.Tracks.IndexOf(this);

    private readonly Guid assetGuid;
    private readonly BackgroundPlaylistViewModel parentModel;

    #endregion

    #region Public Properties

    public string Name
    {
        get => name;
        set
        {
            if (name == value)
            {
                return;
            }

            name = value;
            NotifyPropertyChanged();
        }
    }

    /// <summary>
    /// Formatted once and cached; DurationMs is get-only, so the cached text stays accurate.
    /// </summary>
    public string DurationString => durationString ??= FormatDuration(DurationMs);

    public int DurationMs { get; }

    #endregion

    #region Internal constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="BackgroundTrackViewModel" /> class.
    /// Resources the specified audio asset.
    /// </summary>
    /// <param name="parentModel"></param>
    /// <param name="audioAsset">The audio.</param>
    internal BackgroundTrackViewModel(BackgroundPlaylistViewModel parentModel, IAudioAsset audioAsset)
    {
        this.parentModel = parentModel;

        Name = audioAsset.DisplayName;
        DurationMs = BackgroundTrack.GetDurationInMs(audioAsset);
        assetGuid = audioAsset.Guid;
    }

    internal BackgroundTrackViewModel(BackgroundPlaylistViewModel parentModel, BackgroundTrack track)
    {
        this.parentModel = parentModel;

        Name = track.Name;
        assetGuid = track.AssetGuid;
        DurationMs = track.DurationMs;
    }

    #endregion

    /// <summary>
    /// Only the asset Guid and the name are passed to the new BackgroundTrack.
    /// </summary>
    internal BackgroundTrack GetBackgroundTrack(BackgroundPlaylist backgroundPlaylist) => new BackgroundTrack(backgroundPlaylist, assetGuid)
    {
        Name = Name
    };

    internal void NotifyTracksChanged() => NotifyPropertyChanged(nameof(DisplayIndex));

    /// <summary>
    /// Formats as hours, minutes and seconds, so 3723000 ms gives 01:02:03.
    /// </summary>
    internal static string FormatDuration(int milliseconds) => TimeSpan.FromMilliseconds(milliseconds).ToString(@"hh\:mm\:ss");
}
