/*
 * Zoom side panel entry whose OnUpdate always hides and disables it, even though it refreshes on
 * slide, history, project, zoom and view changes. GetStage and GetSlideView give callers the stage
 * and the main form's slide view. Each returns null when the object is not of the expected type.
 */
using Zaldaren.Design.Commands;
using ElbeLia.Controls;
using ElbeLia.Forms;
using ElbeLia.Properties;

namespace ElbeLia.Commands;

public sealed class SidePanelZoomPanCommand : BaseCommand
{
    private SidePanelZoomPanCommand()
    {
        Events |= ProjectEvent.CurrentSlideChanged | ProjectEvent.HistoryChanged |
                  ProjectEvent.CurrentProjectChanged | ProjectEvent.ZoomChanged | ProjectEvent.ViewChanged;
    }

    /// <inheritdoc />
    public override string Text
    {
        get { return Resources.Zoom; }
    }

    /// <inheritdoc />
    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }

    public exStage? GetStage()
    {
        return Stage as exStage;
    }

    public exSlideView? GetSlideView()
    {
        if (MainForm is exMainForm form)
            return form.ExSlideView;
        return null;
    }

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        Visible = false;
        Enabled = false;
    }
}
