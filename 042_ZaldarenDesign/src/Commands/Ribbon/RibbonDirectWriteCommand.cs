/*
 * Ribbon toggle that switches text rendering between the DirectWrite and Uniscribe engines. On
 * execution it reads the engine now in use, records the project's engine in an undo group, gives
 * the project the opposite engine and then redraws the stage. Updates show the live engine as the
 * checked state and hide the command when the autofit improvements feature is available.
 */
using Zaldaren.Undo;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

using Zaldaren.Configuration;
using Zaldaren.Ribbon;
using Zaldaren.Design.Properties;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms.Commands;

public sealed class RibbonDirectWriteCommand : BaseCommand
{
    public override string Text
    {
        get
        {
            return Resources.UseModernText;
        }
    }
    public override string ToolTipTitle
    {
        get
        {
            return Resources.UseModernTextTooltip;
        }
    }

    private RibbonDirectWriteCommand()
    {
        Events = ProjectEvent.CurrentProjectChanged;
    }

    protected override void OnExecute(params object[] values)
    {
        // The opposite of the engine in use is chosen: DirectWrite gives Uniscribe, and any other
        // engine gives DirectWrite.
        var toggle = (Zaldaren.Text.Forms.Instances.TextRenderingEngine.EngineType == RenderingEngineType.DirectWrite)
                     ? RenderingEngineType.Uniscribe
                     : RenderingEngineType.DirectWrite;

        using (new WaitCursor())
        using (var group = UndoManager.BeginUndoGrouping(Resources.ToggleModernText))
        {
            // The history entry is created before the assignment, while the project still holds
            // the old engine.
            group.Add(new Project.RenderingEngineHistory(Project));
            Project.RenderingEngineType = toggle;
        }

        Stage?.Invalidate();
    }

    protected override void OnUpdate()
    {
        // Disabled while an inplace editor control is visible. If any link in that chain is null,
        // the editor counts as not visible. An open project is also required.
        Enabled = (!SlideView?.InplaceEditor?.Control?.Control?.Visible ?? true)
                  && Project != null;

        Checked = Zaldaren.Text.Forms.Instances.TextRenderingEngine.EngineType == RenderingEngineType.DirectWrite;
        Visible = !FeatureExtensions.IsAvailable(Features.AutofitImprovements);
    }
}
