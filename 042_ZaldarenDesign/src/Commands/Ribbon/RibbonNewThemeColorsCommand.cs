/*
 * Lets the user build new theme colors in a window and applies them to the master of the current
 * slide. OnExecute does nothing without a current slide; otherwise it shows the window, owned by
 * the main form handle, and hands the result to SetNewThemeColors. SetNewThemeColors is public and
 * static, so it can also be called directly. It commits the slide view and, inside one undo group,
 * records a history entry and the master scene and sets the new colors. It then clears slide-level
 * colors on every slide in any scene that uses that master, and redraws the stage.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms.Commands;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// A <see cref="ICommand"/> that create new scene theme colors.
/// </summary>
[CommandAttribute("94E2BDC7-67D2-4710-AB50-B58EDA5BEFA5", "installed")]
public class RibbonNewThemeColorsCommand : BaseCommand
{
    /// <inheritdoc />
    protected RibbonNewThemeColorsCommand()
    {
        // OnUpdate also forces Enabled on, so the button stays clickable without a slide and
        // OnExecute does the slide check.
        Enabled = true;
    }

    /// <inheritdoc />
    public override string Text => Resources.AndCreateNewThemeColorsDotDotDot;

    /// <inheritdoc />
    public override string ToolTipTitle => Resources.CreateNewThemeColors;

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        if (ProjectProvider.CurrentSlide is null)
            return;

        var newColors = UI.NewThemeColorsWindow.NewThemeColors.CreateNewTheme(MainForm.Handle);
        SetNewThemeColors(newColors);
    }

    /// <summary>
    /// Sets the new scene theme colors.
    /// </summary>
    public static void SetNewThemeColors(Zaldaren.Drawing.Theme.IThemeColors newColors)
    {
        // Null colors or a missing master slide return before any commit or undo group, so nothing
        // is recorded.
        if (newColors is null)
            return;
        var scene = ProjectProvider.CurrentSlide?.MasterSlide;
        if (scene is null)
            return;

        SlideView.Commit();
        using (var transaction = UndoManager.BeginUndoGrouping(Resources.ModifyThemeColors))
        {
            // Each object is added to the transaction before it is changed.
            transaction.Add(new ThemeColorsFileOperationHistoryData(newColors));
            transaction.Add(scene);
            scene.Colors = newColors;

            // Every scene is scanned, because slides using this master can sit in any scene of the
            // project.
            foreach (var s in Project.GetAllScenes())
            {
                foreach (var ss in s.Slides)
                {
                    if (ss.MasterSlide == scene)
                    {
                        transaction.Add(ss);
                        // Slide-level colors are cleared and the change event is raised on each
                        // slide whose master is the edited scene.
                        ss.Colors = null;
                        ss.PerformThemeColorsChanged();
                    }
                }
            }
        }

        // Stage can be null, and then no redraw is requested.
        Stage?.Invalidate();
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }
}
