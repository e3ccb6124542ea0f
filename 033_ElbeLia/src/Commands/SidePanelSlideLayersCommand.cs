/*
 * Slide layers side panel entry, visible while a slide is being edited. It is disabled when the
 * current shape container is a shape state, which is the case in which SidePanelStatesCommand
 * shows. It starts hidden and does nothing on execution.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using ElbeLia.Properties;
using Zaldaren.Design.UI.Ribbon;

namespace ElbeLia.Commands;

public sealed class SidePanelSlideLayersCommand : BaseCommand
{
    private SidePanelSlideLayersCommand()
    {
        Events |= ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.None | ProjectEvent.ViewChanged;
        Visible = false;
    }

    /// <inheritdoc />
    public override string Text
    {
        get { return Resources.SlideLayers; }
    }

    /// <inheritdoc />
    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }

    /// <inheritdoc />
    protected override void OnExecute(params object[] values)
    {
        
    }

    /// <inheritdoc />
    protected override void OnUpdate()
    {
        Visible = EditingSlide;
        Enabled = Visible && ProjectProvider.CurrentShapeContainer is not IShapeState;
    }
}
