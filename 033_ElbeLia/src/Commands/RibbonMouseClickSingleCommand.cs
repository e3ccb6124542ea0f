/*
 * Sets the animated mouse cursor's click count to one, showing a single-click effect, alongside
 * the no-click and double-click commands. Execution adds the cursor to an undo group, writes
 * NumClicks, and asks MouseClickHelper to refresh all mouse-state commands so the three buttons'
 * check marks stay consistent.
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
/// Ribbon command to show the single-mouse-click effect
/// </summary>
[SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable", Justification = "Singleton")]
public sealed class RibbonMouseClickSingleCommand : BaseCommand
{
    internal RibbonMouseClickSingleCommand()
    {
        this.Image = SR.GetSharedImage(SharedImages.AnimationMouseSingle);
        this.Events |= ProjectEvent.ShapeSelectionChanged | ProjectEvent.CurrentProjectChanged;
        this.Enabled = false;
        // Stays disabled until OnUpdate sees a project, a current slide and a selected mouse
        // cursor.
        this.Visible = true;
        this.QuickAccessKey = "MS";
    }

    public override string Text =>
        Resources.Single;

    public override string ToolTipTitle =>
        Resources.SingleMouseClickToolTip;

    protected override void OnExecute(params object[] values)
    {
        using (var change = UndoManager.BeginUndoGrouping(Resources.SetSingleMouseClick, () => MouseClickHelper.UpdateMouseStateCommands()))
        {
            // Added before the write, so the undo group has the cursor whose NumClicks is about to
            // change.
            change.Add(exFormatterContext.Cursor);
            exFormatterContext.Cursor.NumClicks = 1;
            MouseClickHelper.UpdateMouseStateCommands();
        }
    }

    protected override void OnUpdate()
    {
        this.Visible = true;
        this.Enabled = HasProject && ProjectProvider.CurrentSlide is not null && exFormatterContext.MouseSelected;
        // Example: after this command runs NumClicks is 1, so this button is checked while the 0
        // and 2 buttons are not.
        this.Checked = this.Enabled && exFormatterContext.Cursor.NumClicks == 1;
    }
}
