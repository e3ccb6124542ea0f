/*
 * Keeps a ribbon check box in step with the formatter context's reduce-speed-before-click flag for
 * the mouse cursor. Ticking or unticking the box writes the flag inside an undo group. OnUpdate
 * reads the flag back, so the check mark follows the project whenever shape animation or the
 * current project changes.
 */
namespace ElbeLia.Commands;

using System;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Design.UI;
using ElbeLia.Design.UI.Ribbon;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Windows.Forms;

/// <summary>
/// Ribbon command to toggle reducing the mouse movement speed before a click
/// </summary>
[SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable", Justification = "Singleton")]
public sealed class RibbonMouseAcceleratedPathCommand : BaseCommand
{
    internal RibbonMouseAcceleratedPathCommand()
    {
        this.Enabled = true;
        this.Visible = true;
        // Starts checked, but the first OnUpdate replaces this with the value read from the
        // context.
        this.Checked = true;
        this.Events = ProjectEvent.ShapeAnimationChanged | ProjectEvent.CurrentProjectChanged;
        this.QuickAccessKey = "MA";
    }

    public override string Text =>
        Resources.ReduceSpeedBeforeClick;

    public override string ToolTipTitle =>
        Resources.ReduceSpeedBeforeClickToolTip;

    /// <summary>
    /// Nothing runs here; the toggle's effect is applied in OnCheckChanged.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnCheckChanged(EventArgs e)
    {
        // Without a project the check change is not written anywhere, and the next OnUpdate clears
        // the box again.
        if (HasProject)
        {
            // The undo group is given a callback that re-runs Update(null), which re-reads the
            // flag into Checked.
            using (UndoManager.BeginUndoGrouping(Resources.ReduceSpeedBeforeClickToolTip.Trim(), () => this.Update(null)))
            {
                exFormatterContext.MouseReduceSpeedBeforeClick = this.Checked;
            }
        }
    }

    protected override void OnUpdate()
    {
        this.Enabled = HasProject && ProjectProvider.CurrentSlideBase is not null && Stage is not null;
        this.Visible = true;
        // Tied to Enabled, so a disabled command never shows a check mark even when the flag is
        // set.
        this.Checked = this.Enabled && exFormatterContext.MouseReduceSpeedBeforeClick;
    }
}
