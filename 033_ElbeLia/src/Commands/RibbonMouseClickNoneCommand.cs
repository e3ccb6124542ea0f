/*
 * Sets the animated mouse cursor's click count to zero, so no click effect is shown; it pairs with
 * the single- and double-click commands. The cursor is recorded in an undo group before the write,
 * and MouseClickHelper then refreshes all mouse-state commands so only one of the three stays
 * checked.
 */
namespace ElbeLia.Commands;

using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Design.UI;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using ElbeLia.Shared;

/// <summary>
/// Ribbon command to show the no-mouse-click effect
/// </summary>
[SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable", Justification = "Singleton")]
public sealed class RibbonMouseClickNoneCommand : BaseCommand
{
    internal RibbonMouseClickNoneCommand()
    {
        // Like its siblings it is only enabled by OnUpdate once a project, slide and selected
        // mouse exist.
        this.Image = SR.GetSharedImage(SharedImages.AnimationMouseNone);
        this.Events |= ProjectEvent.ShapeSelectionChanged | ProjectEvent.CurrentProjectChanged;
        this.Enabled = false;
        this.Visible = true;
        this.QuickAccessKey = "MN";
    }

    public override string Text =>
        Resources.None;

    public override string ToolTipTitle =>
        Resources.NoMouseClickToolTip;

    protected override void OnExecute(params object[] values)
    {
        using (var change = UndoManager.BeginUndoGrouping(Resources.SetNoMouseClick, () => MouseClickHelper.UpdateMouseStateCommands()))
        {
            // Registering the cursor with the change before NumClicks is set gives the undo group
            // the object being modified.
            change.Add(exFormatterContext.Cursor);
            exFormatterContext.Cursor.NumClicks = 0;
            MouseClickHelper.UpdateMouseStateCommands();
        }
    }

    protected override void OnUpdate()
    {
        this.Visible = true;
        this.Enabled = HasProject && ProjectProvider.CurrentSlide is not null && exFormatterContext.MouseSelected;
        // A count of 0 checks this button; counts 1 and 2 check the single- and double-click
        // buttons instead.
        this.Checked = this.Enabled && exFormatterContext.Cursor.NumClicks == 0;
    }
}
