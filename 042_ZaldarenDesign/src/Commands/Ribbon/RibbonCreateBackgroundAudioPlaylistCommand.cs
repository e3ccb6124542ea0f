/*
 * Ribbon button for background audio, which treats the first playlist of the project's background
 * audio as its single playlist. With a playlist, it shows that playlist's description and an edit
 * tooltip. Without one, it shows the create text. Executing first passes the unified-player
 * feature check and then opens the playlist dialog. The button is checked when a playlist exists
 * and background audio is not switched off.
 */
using System.Linq;
using Zaldaren.Design.BackgroundAudio;
using Zaldaren.Design.BackgroundAudio.UI;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonCreateBackgroundAudioPlaylistCommand : BaseCommand
{
    public override string Text => HasPlaylist ? GetPlaylistDescription() : Design.Properties.Resources.RibbonCreateBackgroundAudioPlaylistCommandText;

    public override string ToolTipTitle => HasPlaylist ? Design.Properties.Resources.RibbonCreateBackgroundAudioPlaylistCommandToolTipEdit : Design.Properties.Resources.RibbonCreateBackgroundAudioPlaylistCommandToolTip;

    /// <summary>
    /// Null when there is no project, no background audio or no playlists. Only the first playlist
    /// is ever considered.
    /// </summary>
    private BackgroundPlaylist SinglePlaylist => Project?.BackgroundAudio?.Playlists.FirstOrDefault();

    private bool HasPlaylist => SinglePlaylist != null;

    protected override void OnExecute(params object[] values)
    {
        if(!UnifiedPlayerOnlyFeatures.CanUseUnifiedOnlyFeature(MainForm, ProjectProvider.Current, UnifiedPlayerOnlyFeatures.BackgroundAudio))
            return;

        // A BackgroundPlaylist given as the first argument takes precedence. Otherwise the single
        // playlist is used, and that may pass null to the dialog.
        var playlist = values?.FirstOrDefault() as BackgroundPlaylist ?? SinglePlaylist;
            
        BackgroundPlaylistDialog.ShowBackgroundPlaylistDialog(MainForm, UndoManager, playlist);
    }

    /// <summary>
    /// HasPlaylist is checked first, so Project.BackgroundAudio is only dereferenced once both are
    /// known to be non-null.
    /// </summary>
    protected override void OnUpdate() => Checked = HasPlaylist && !Project.BackgroundAudio.NoBackgroundAudio;

    private string GetPlaylistDescription()
    {
        var trackCount = SinglePlaylist.Tracks.Count;

        // A playlist with 1 track uses the single format string; 0 or 3 tracks use the plural one.
        // Both get the name first and then the count.
        return string.Format(trackCount == 1
            ? Design.Properties.Resources.BackgroundPlaylistDescriptionFormatStringSingle
            : Design.Properties.Resources.BackgroundPlaylistDescriptionFormatStringPlural, SinglePlaylist.Name, trackCount);
    }
}
