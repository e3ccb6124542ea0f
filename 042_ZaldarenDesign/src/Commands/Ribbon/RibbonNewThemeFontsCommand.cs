/*
 * Opens a theme-font dialog seeded with the current slide's theme fonts and applies a non-null
 * result to that slide's master. It commits the slide view first, refreshes the "RibbonFontName"
 * command at once, and redraws the stage and notes box when a stage exists. No undo group is
 * opened around the font change.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// A <see cref="ICommand"/> that create new scene theme fonts.
/// </summary>
[CommandAttribute("EDD2A47C-856B-4F59-B969-2857F38A8AB1", "installed")]
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1812:AvoidUninstantiatedInternalClasses", Justification = "Instantiated")]
public sealed class RibbonNewThemeFontsCommand : BaseCommand
{
    /// <inheritdoc />
    internal RibbonNewThemeFontsCommand()
    {
        Enabled = true;
    }

    /// <inheritdoc />
    public override string Text => Resources.AndCreateNewThemeFontsDotDotDot;

    /// <inheritdoc />
    public override string ToolTipTitle => Resources.CreateNewThemeFonts;

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        if (ProjectProvider.CurrentSlide is not null)
        {
            // A null result means nothing is committed or changed.
            var result = NewThemeFont.CreateThemeFonts(ProjectProvider.CurrentSlide.ThemeFonts);
            if (result is not null)
            {
                SlideView.Commit();
                ProjectProvider.CurrentSlide.MasterSlide.Fonts = result;

                // Updates the font-name command right away instead of waiting for its next update
                // pass.
                Command.GetCommand("RibbonFontName").Update(null);

                // The notes box is told about the theme change only when a stage exists.
                if (Stage is not null)
                {
                    Stage.Invalidate();
                    SlideView.NotesTextBox.NotifyThemeChanged();
                }
            }
        }
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }
}
