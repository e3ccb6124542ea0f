/*
 * Holds an editable copy of a background audio playlist's settings and tracks for the playlist
 * dialog. It starts either blank with only a name or filled from an existing playlist, and nothing
 * reaches the project model until CommitPlaylist writes the copy back inside an undo group. Track
 * commands change the Tracks collection, then call NotifyTracksChanged so the track count, total
 * duration, move and delete availability, and each track's shown position refresh. Each track view
 * model finds its own index by looking itself up in Tracks.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Zaldaren.Undo;
using Zaldaren.Wpf;
using Zaldaren.Design.Commands.Ribbon;
using System.Windows.Input;
using Zaldaren.Wpf.View;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Commands;
using System.Windows.Media;
using Zaldaren.Resources;
using Zaldaren.Configuration;
using Autofac;
using ICommand = System.Windows.Input.ICommand;
using Command = Zaldaren.Wpf.Command;

namespace Zaldaren.Design.BackgroundAudio.UI;

/// <summary>
/// The <see cref="BackgroundPlaylistViewModel"/> class.
/// </summary>
/// <seealso cref="NotifyPropertyChangedSource" />
public sealed class BackgroundPlaylistViewModel : NotifyPropertyChangedSource
{
    #region Private fields / properties

    private string name;
    /// <summary>
    /// Defaults for a new playlist: fading, looping, starting on course load, dipping and pausing
    /// are on, and volume is 50 percent.
    /// </summary>
    private bool fade = true;
    private bool loop = true;
    private bool startOnCourseLoad=true;
    private bool dipForSlideAudio=true;
    private bool pauseForSlideVideo=true;
    private int volumePercent = 50;
    private BackgroundTrackViewModel? selectedTrack;
    /// <summary>
    /// Null while a new playlist is being edited; CommitPlaylist creates it on the first call and
    /// keeps it, so later commits update the same instance.
    /// </summary>
    private BackgroundPlaylist? playlist;
    private IAssetLibraryPresenter? assetLibraryPresenter;

    /// <summary>
    /// Set only by the constructor for an existing playlist; DeletePlaylist runs it after the user
    /// confirms.
    /// </summary>
    private readonly Action? deletePlaylistAction;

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

    public bool Fade
    {
        get => fade;
        set
        {
            if (fade == value)
            {
                return;
            }

            fade = value;
            NotifyPropertyChanged();
        }
    }

    public bool Loop
    {
        get => loop;
        set
        {
            if (loop == value)
            {
                return;
            }

            loop = value;
            NotifyPropertyChanged();
        }
    }

    public bool StartOnCourseLoad
    {
        get => startOnCourseLoad;
        set
        {
            if (startOnCourseLoad == value)
            {
                return;
            }

            startOnCourseLoad = value;
            NotifyPropertyChanged();
        }
    }

    public int VolumePercent
    {
        get => volumePercent;
        set
        {
            if (volumePercent == value)
            {
                return;
            }

            volumePercent = value;
            NotifyPropertyChanged();
        }
    }

    public bool DipForSlideAudio
    {
        get => dipForSlideAudio;
        set
        {
            if (dipForSlideAudio == value)
            {
                return;
            }

            dipForSlideAudio = value;
            NotifyPropertyChanged();
        }
    }

    public bool PauseForSlideVideo
    {
        get => pauseForSlideVideo;
        set
        {
            if (pauseForSlideVideo == value)
            {
                return;
            }

            pauseForSlideVideo = value;
            NotifyPropertyChanged();
        }
    }

    public ObservableCollection<BackgroundTrackViewModel> Tracks { get; }

    public BackgroundTrackViewModel? SelectedTrack
    {
        get => selectedTrack;
        set
        {
            if (ReferenceEquals(selectedTrack, value))
            {
                return;
            }

            // Changing the selection also raises NotifyTracksChanged, since CanMoveUp, CanMoveDown
            // and CanDelete all depend on it.
            selectedTrack = value;

            NotifyPropertyChanged();
            NotifyTracksChanged();
        }
    }

    public string TrackCountString
    {
        get
        {
            // Exactly one track uses the singular resource; zero or several go through the format
            // string, so 3 tracks formats with 3.
            return Tracks.Count is 1 
                ? Design.Properties.Resources.BackgroundPlaylistOneTrack 
                : string.Format(Design.Properties.Resources.BackgroundPlaylistTracksFormatString, Tracks.Count);
        }
    }

    /// <summary>
    /// Sums every track's DurationMs and formats the total as hh:mm:ss; tracks of 90000 and 45000
    /// ms give 135000 ms, shown as 00:02:15.
    /// </summary>
    public string PlaylistDurationString => string.Format(Design.Properties.Resources.BackgroundPlaylistDurationFormatString, BackgroundTrackViewModel.FormatDuration(Tracks.Sum(track => track.DurationMs)));

    /// <summary>
    /// Index is looked up in Tracks; with three tracks, index 0 cannot move up and index 2 cannot
    /// move down.
    /// </summary>
    public bool CanMoveUp => SelectedTrack is not null && SelectedTrack.Index > 0;
    public bool CanMoveDown => SelectedTrack is not null && SelectedTrack.Index < Tracks.Count - 1;
    public bool CanDelete => SelectedTrack is not null;

    public ImageSource PlusImage { get; }
    public ImageSource DeleteImage { get; }
    public ImageSource TrackFromFileImage { get; }
    public ImageSource TrackFromMediaLibraryImage { get; }

    public bool DeletePlaylistAvailable { get; }

    public ICommand TrackFromFileCommand { get; }
    public ICommand TrackFromMediaLibraryCommand { get; }
    public ICommand DeleteTrackCommand { get; }
    public ICommand MoveTrackUpCommand { get; }
    public ICommand MoveTrackDownCommand { get; }
    public ICommand DeletePlaylistCommand { get; }

    #endregion

    public BackgroundPlaylistViewModel(string name)
    {
        Tracks = new ObservableCollection<BackgroundTrackViewModel>();
        Name = name;

        PlusImage = StockResources.GetSharedImage(StockImages.NewElement16).ToBitmapImage();
        DeleteImage = StockResources.GetSharedImage(StockImages.Delete16).ToBitmapImage();
        TrackFromFileImage = StockResources.GetSharedImage(StockImages.AddFile16).ToBitmapImage();
        TrackFromMediaLibraryImage = StockResources.GetSharedImage(StockImages.FolderOpen16).ToBitmapImage();

        TrackFromFileCommand = new Command(TrackFromFile);
        TrackFromMediaLibraryCommand = new Command(TrackFromMediaLibrary);
        DeleteTrackCommand = new Command(DeleteTrack);
        MoveTrackUpCommand = new Command(MoveTrackUp);
        MoveTrackDownCommand = new Command(MoveTrackDown);
        DeletePlaylistCommand = new Command(DeletePlaylist);
    }

    /// <summary>
    /// Chaining to the name constructor first creates Tracks, the images and the commands; the
    /// playlist's settings and tracks are then copied in.
    /// </summary>
    public BackgroundPlaylistViewModel(BackgroundPlaylist playlist, Action deletePlaylistAction)
        : this(playlist.Name)
    {
        this.playlist = playlist;
        this.deletePlaylistAction = deletePlaylistAction;

        DeletePlaylistAvailable = true;

        Fade = playlist.Fade;
        Loop = playlist.Loop;
        StartOnCourseLoad = playlist.AutoPlay;
        VolumePercent = playlist.VolumePercent;
        DipForSlideAudio = playlist.DipForSlideAudio;
        PauseForSlideVideo = playlist.PauseForSlideVideo;

        foreach (var track in playlist.Tracks)
        {
            this.Tracks.Add(new BackgroundTrackViewModel(this, track));
        }
    }

    public BackgroundPlaylist CommitPlaylist(IUndoManager undoManager)
    {
        using var group = undoManager.BeginUndoGrouping(Design.Properties.Resources.BackgroundAudioUndoName);

        // Track the changes
        if (playlist is not null)
        {
            // The existing playlist and its track list are registered with the undo group before
            // any change below, so undo can return them to their earlier state.
            group.Add(playlist);
            group.Add(playlist.Tracks);
        }
        else
        {
            // For a new playlist the project's background audio is registered instead, because the
            // dialog adds the returned playlist to its Playlists after this returns.
            group.Add(ProjectFile.Current.Project.BackgroundAudio);
        }

        // Create a new playlist if needed
        playlist ??= new BackgroundPlaylist();

        // Copy local values to the playlist model
        playlist.Name = Name;
        playlist.Fade = Fade;
        playlist.Loop = Loop;
        playlist.AutoPlay = StartOnCourseLoad;
        playlist.VolumePercent = VolumePercent;
        playlist.DipForSlideAudio = DipForSlideAudio;
        playlist.PauseForSlideVideo = PauseForSlideVideo;

        // Remove tracks from the model
        playlist.ClearTracks();

        // Copy tracks
        foreach (var track in Tracks)
        {
            // Tracks are rebuilt from the view models in their current order, so deletions and
            // reordering done in the dialog carry over; each new BackgroundTrack gets only the
            // asset and the name.
            playlist.Tracks.Add(track.GetBackgroundTrack(playlist));
        }

        // Return the new playlist
        return playlist;
    }

    /// <summary>
    /// Refreshes every property derived from Tracks or the selection, and each track's
    /// DisplayIndex, since a move or removal shifts positions.
    /// </summary>
    private void NotifyTracksChanged()
    {
        NotifyPropertyChanged(nameof(CanMoveUp));
        NotifyPropertyChanged(nameof(CanMoveDown));
        NotifyPropertyChanged(nameof(CanDelete));
        NotifyPropertyChanged(nameof(TrackCountString));
        NotifyPropertyChanged(nameof(PlaylistDurationString));

        foreach (var track in Tracks)
        {
            track.NotifyTracksChanged();
        }
    }

    private void TrackFromFile()
    {
        string[]? filesToOpen = null;

        // A false result from Browse leaves the track list unchanged; otherwise each asset
        // returned for the chosen files is appended as a track.
        if (!RibbonSoundFromFileCommand.Browse(ref filesToOpen, true))
        {
            return;
        }

        foreach (var newAsset in RibbonSoundFromFileCommand.AddSoundAssets(ProjectProvider.Current, null, filesToOpen))
        {
            Tracks.Add(new BackgroundTrackViewModel(this, newAsset));
        }

        NotifyTracksChanged();
    }

    private void TrackFromMediaLibrary()
    {
        // The presenter is resolved from the container on first use and cached for later calls.
        assetLibraryPresenter ??= ContainerFactoryBase.Container.Resolve<IAssetLibraryPresenter>();

        var assets = assetLibraryPresenter.InsertAudio();

        // A null result adds nothing; from a returned list only audio assets become tracks, and
        // the others are skipped.
        if (assets is null)
        {
            return;
        }

        foreach (var asset in assets)
        {
            if (asset.Asset is IAudioAsset audioAsset)
            {
                Tracks.Add(new BackgroundTrackViewModel(this, audioAsset));
            }
        }

        NotifyTracksChanged();
    }

    private void DeleteTrack()
    {
        // Relies on a track being selected; afterwards the selection moves to the first remaining
        // track, or to null when the list is empty.
        Tracks.Remove(SelectedTrack!);

        SelectedTrack = Tracks.FirstOrDefault();

        NotifyTracksChanged();
    }

    private void MoveTrackUp()
    {
        // Moves the selected track one place up, so index 2 goes to 1; the selection keeps the
        // same object, so its setter does not fire and this explicit notify is what refreshes the
        // buttons and numbers.
        Tracks.Move(SelectedTrack!.Index, SelectedTrack.Index - 1);

        NotifyTracksChanged();
    }

    private void MoveTrackDown()
    {
        Tracks.Move(SelectedTrack!.Index, SelectedTrack.Index + 1);

        NotifyTracksChanged();
    }

    private void DeletePlaylist()
    {
        // Only a Yes answer runs the delete action; a new playlist has no action, so nothing
        // happens for it.
        var response = MessageBoxEx.ShowWarning(Design.Properties.Resources.ConfirmDeleteBackgroundPlaylist, System.Windows.Forms.MessageBoxButtons.YesNo);

        if (response != System.Windows.Forms.DialogResult.Yes)
        {
            return;
        }

        deletePlaylistAction?.Invoke();
    }
}
