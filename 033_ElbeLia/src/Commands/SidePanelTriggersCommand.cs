/*
 * Triggers side panel entry, visible in the question, preview and state views and while a slide is
 * being edited. It is disabled when the current shape container is a shape state. The class is
 * public and unsealed with a protected constructor, so subclasses can create it, and execution
 * does nothing.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;
using ElbeLia.Properties;
using Zaldaren.Design.UI.Ribbon;

namespace ElbeLia.Commands;

public class SidePanelTriggersCommand : BaseCommand
{
    /// <inheritdoc />
    protected SidePanelTriggersCommand()
    {
        Events |= ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.None;
        Visible = true;
    }

    /// <inheritdoc />
    public override string Text
    {
        get { return Resources.Triggers; }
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
        Visible = View == ValueView.QuestionView || EditingSlide || View == ValueView.PreviewView || View == ValueView.StateView;
        Enabled = Visible && ProjectProvider.CurrentShapeContainer is not IShapeState;
    }
}
