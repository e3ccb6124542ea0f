using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Interop;
using Zaldaren.Design.Properties;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;

namespace Zaldaren.Design.BackgroundAudio.UI;

public sealed partial class BackgroundPlaylistDialog
{
    // ReSharper disable once UnusedMemberInSuper.Global
    public static bool IsModal { get; private set; }

    public BackgroundPlaylistDialog() => InitializeComponent();

    /// <summary>
    /// Shows the dialog modally and, on OK, commits the edited or new playlist inside one undo
    /// group. Returns false when cancelled, and also when the playlist was deleted from within the
    /// dialog.
    /// </summary>
    public static bool ShowBackgroundPlaylistDialog(System.Windows.Forms.IWin32Window parentWindow, IUndoManager undoManager, BackgroundPlaylist? playlist = null)
    {
        var dialog = new BackgroundPlaylistDialog();
        var model = playlist is null
            ? new(Design.Properties.Resources.DefaultBackgroundPlaylistName)
            : new BackgroundPlaylistViewModel(playlist, () =>
            {
                // The dialog is closed with a false result before the delete runs, so the caller
                // returns false and never commits the model over a removed playlist.
                dialog.DialogResult = false;
                dialog.Close();

                // Delete gets its own undo group here, separate from the commit group below, which
                // is never reached on this path.
                using (undoManager.BeginUndoGrouping(Design.Properties.Resources.BackgroundAudioUndoName))
                {
                    // Clear the tracks of the playlist
                    playlist.ClearTracks();

                    // Remove the playlist
                    ProjectFile.Current.Project.BackgroundAudio.Playlists.Remove(playlist);

                    // Mark the project as dirty
                    ProjectFile.Current.MakeDirty();
                }
            });
       
        // Set the data context for the model
        dialog.DataContext = model;
        
        // Make sure to set the owner of the dialog
        new WindowInteropHelper(dialog).Owner = parentWindow.Handle;

        try
        {
            // IsModal is cleared in finally so it cannot stay true if ShowDialog throws.
            IsModal = true;

            // Return false if the dialog was cancelled
            if (dialog.ShowDialog() != true)
            {
                return false;
            }
        }
        finally
        {
            IsModal = false;
        }

        // Commit the playlist to the project
        using var group = undoManager.BeginUndoGrouping(Design.Properties.Resources.BackgroundAudioUndoName);

        // An existing playlist is edited in place and is already in the project list; only a new
        // one has to be added.
        if (playlist is not null)
        {
            model.CommitPlaylist(undoManager);  
        }
        else
        {
            ProjectFile.Current.Project.BackgroundAudio.Playlists.Add(model.CommitPlaylist(undoManager));
        }

        // Saving any playlist turns background audio on for the project.
        ProjectProvider.Current.BackgroundAudio.NoBackgroundAudio = false;

        // Mark the project as dirty
        ProjectProvider.Current.MakeDirty();

        return true;
    }

    private void UpDownButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Need this to let the item in the dataGrid 'render'
        TracksDataGrid.Dispatcher.BeginInvoke(() =>
        {
            // Deferred through the dispatcher so the moved row is laid out before it is scrolled
            // into view.
            TracksDataGrid.ScrollIntoView(TracksDataGrid.SelectedItem);
        });
    }

    private void Popup_OnOpened(object? sender, EventArgs e)
    {
        // Focuses the first button so the popup can be driven from the keyboard; this assumes the
        // popup holds at least one button, since First throws on an empty sequence.
        var button = AddTrackPopup.FindLogicalChildren<global::System.Windows.Controls.Button>().First();
        Keyboard.Focus(button);
    }

    private void AddTrackPopup_OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Enter closes the popup and is marked handled so it doesn't go on to trigger the dialog's
        // default button.
        if (e.Key == Key.Enter)
        {
            AddTrackPopup.IsOpen = false;
            e.Handled = true;
        }
    }
}
