/*
 * Keeps a ribbon check box in step with the formatter context's straight-pointer-path flag, which
 * controls whether the mouse cursor moves in a straight line. Changing the box writes the flag
 * inside an undo group. OnUpdate reads it back after animation or project changes so the check
 * mark mirrors the stored value.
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
/// Ribbon command to show the mouse movement in a straight path
/// </summary>
[SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable", Justification = "Singleton")]
public sealed class RibbonMouseStraightPathCommand : BaseCommand
{
    internal RibbonMouseStraightPathCommand()
    {
        this.Enabled = true;
        this.Visible = true;
        // Unlike the click-effect and reduce-speed toggles, this one starts unchecked; OnUpdate
        // then sets it from the context.
        this.Checked = false;
        this.Events = ProjectEvent.ShapeAnimationChanged | ProjectEvent.CurrentProjectChanged;
        this.QuickAccessKey = "MP";
    }

    public override string Text =>
        Resources.StraightPointerPath;

    public override string ToolTipTitle =>
        Resources.StraightPointerPathToolTip;

    /// <summary>
    /// Nothing runs here; the flag is written in OnCheckChanged.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnCheckChanged(EventArgs e)
    {
        // Written without a HasProject test; the group's callback re-runs Update(null) to re-read
        // the flag into Checked.
        using (UndoManager.BeginUndoGrouping(Resources.StraightPointerPath.Trim(), () => this.Update(null)))
        {
            exFormatterContext.MouseStraightPath = this.Checked;
        }
    }

    protected override void OnUpdate()
    {
        this.Enabled = HasProject && ProjectProvider.CurrentSlideBase is not null && Stage is not null;
        this.Visible = true;
        // Checked requires Enabled, so the box is cleared whenever there is no project, slide or
        // stage.
        this.Checked = this.Enabled && exFormatterContext.MouseStraightPath;
    }
}
