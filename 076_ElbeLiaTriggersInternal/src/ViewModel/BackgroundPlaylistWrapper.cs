using System;
using Zaldaren.Design.BackgroundAudio;

namespace ElbeLia.Triggers.Internal.ViewModel;

/// <summary>
/// Presents a background audio playlist to the triggers as a media target, named as the playlist.
/// </summary>
internal sealed class BackgroundPlaylistWrapper : IMedia
{
    private readonly BackgroundPlaylist playlist;

    public BackgroundPlaylistWrapper(BackgroundPlaylist playlist)
    {
        this.playlist = playlist;
    }

    public string DisplayName => playlist.Name;

    public Guid Guid => playlist.Guid;

    public bool IsBackgroundAudio => true;

    public bool IsSound => false;

    public bool IsVideo => false;
}
