/*
 * Keeps a ribbon check box in step with the formatter context's flag for showing mouse click
 * effects. Changing the box writes the flag inside an undo group when a project is open. OnUpdate
 * reads the flag back after shape-animation or project changes, so the check mark always mirrors
 * the stored value.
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
/// Ribbon command to toggle the mouse click effects
/// </summary>
[SuppressMessage("Design", "CA1001:Types that own disposable fields should be disposable", Justification = "Singleton")]
public sealed class RibbonMouseEffects : BaseCommand
{
    internal RibbonMouseEffects()
    {
        this.Enabled = true;
        this.Visible = true;
        // Initially checked, but replaced by the context value at the first OnUpdate.
        this.Checked = true;
        this.Events = ProjectEvent.ShapeAnimationChanged | ProjectEvent.CurrentProjectChanged;
        this.QuickAccessKey = "CE";
    }

    public override string Text =>
        Resources.ShowClickEffects;

    public override string ToolTipTitle =>
        Resources.ShowClickEffectsToolTip;

    /// <summary>
    /// Nothing runs here; the flag is written in OnCheckChanged.
    /// </summary>
    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnCheckChanged(EventArgs e)
    {
        if (HasProject)
        {
            // The group's callback re-runs Update(null), which reads the flag back into Checked.
            using (UndoManager.BeginUndoGrouping(Resources.ShowClickEffects.Trim(), () => this.Update(null)))
            {
                exFormatterContext.MouseHasClickEffect = this.Checked;
            }
        }
    }

    protected override void OnUpdate()
    {
        this.Enabled = HasProject && ProjectProvider.CurrentSlideBase is not null && Stage is not null;
        this.Visible = true;
        // Checked follows Enabled, so without a project, slide or stage the box is cleared even if
        // the flag is set.
        this.Checked = this.Enabled && exFormatterContext.MouseHasClickEffect;
    }
}
