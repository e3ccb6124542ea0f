/*
 * Sets the animated mouse cursor's click count to two, one of three sibling commands that write
 * NumClicks as 0, 1 or 2. Execution records the cursor in an undo group before changing it, then
 * refreshes every mouse-state command through MouseClickHelper so the siblings' check marks move
 * together.
 */
namespace ElbeLia.Commands;

using System;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Design.UI;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using ElbeLia.Shared;

/// <summary>
/// Ribbon command to show the double-mouse-click effect
/// </summary>
[SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable", Justification = "Singleton")]
public sealed class RibbonMouseClickDoubleCommand : BaseCommand
{
    internal RibbonMouseClickDoubleCommand()
    {
        this.Image = SR.GetSharedImage(SharedImages.AnimationMouseDouble);
        this.Events |= ProjectEvent.ShapeSelectionChanged | ProjectEvent.CurrentProjectChanged;
        // Disabled until OnUpdate finds a project, a current slide and a selected mouse cursor.
        this.Enabled = false;
        this.Visible = true;
        this.QuickAccessKey = "MD";
    }

    public override string Text =>
        Resources.Double;

    public override string ToolTipTitle =>
        Resources.DoubleMouseClickToolTip;

    protected override void OnExecute(params object[] values)
    {
        // Passing UpdateMouseStateCommands as the group's callback lets the group refresh the
        // click buttons as well as the explicit call below.
        using (var change = UndoManager.BeginUndoGrouping(Resources.SetDoubleMouseClick, () => MouseClickHelper.UpdateMouseStateCommands()))
        {
            // The cursor is added to the change before NumClicks is modified, so the undo group
            // holds the object whose value is about to change.
            change.Add(exFormatterContext.Cursor);
            exFormatterContext.Cursor.NumClicks = 2;
            MouseClickHelper.UpdateMouseStateCommands();
        }
    }

    protected override void OnUpdate()
    {
        this.Visible = true;
        this.Enabled = HasProject && ProjectProvider.CurrentSlide is not null && exFormatterContext.MouseSelected;
        // Checked only when enabled and the count is exactly 2; as each sibling tests a different
        // value, at most one of the three is checked.
        this.Checked = this.Enabled && exFormatterContext.Cursor.NumClicks == 2;
    }
}
