/*
 * Toggles the project's flag for turning off background audio and marks the project changed. The
 * button is enabled only when at least one playlist exists. It shows as checked when the flag is
 * set or when there are no playlists at all.
 */
using Zaldaren.Windows.Forms;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// A <see cref="ICommand"/> that toggles the 'No Background Audio' setting.
/// </summary>
[CommandAttribute("bK4York6RUCKBdW5aA1YQw")]
public sealed class RibbonNoBackgroundAudioCommand : BaseCommand
{
    /// <inheritdoc />
    public override string Text => Resources.RibbonNoBackgroundAudioCommandText;

    /// <inheritdoc />
    public override string ToolTipTitle => Resources.RibbonNoBackgroundAudioCommandToolTip;

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        Project.BackgroundAudio.NoBackgroundAudio = !Project.BackgroundAudio.NoBackgroundAudio;
        // The toggle is not wrapped in an undo group; the project is only marked as changed.
        Project.MakeDirty(false);
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        Enabled = Project.BackgroundAudio.Playlists.Any();
        // With no playlists the button is disabled yet checked, even when the flag itself is
        // false.
        Checked = Project.BackgroundAudio.NoBackgroundAudio ||
                  !Project.BackgroundAudio.Playlists.Any() ;
    }
}
