/*
 * Checkbox command that toggles the formatter context's PlayWebObjectAutomatically flag. A change
 * to the check calls Execute, which flips the flag and runs Update again. The command is enabled
 * only when a project is open and the selected web object is shown in the slide.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using System;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonWebObjectPlayAutomaticallyCommand : BaseCommand
{
    internal RibbonWebObjectPlayAutomaticallyCommand()
    {
        Events = ProjectEvent.CurrentProjectChanged |
                 ProjectEvent.CurrentSlideChanged |
                 ProjectEvent.ShapeSelectionChanged;

        Enabled = false;
        Visible = true;
        QuickAccessKey = "L";
    }

    public override string Text => Resources.LoadAutomatically;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.LoadWebObjectToolTip;

    protected override void OnExecute(params object[] values)
    {
        // Flips the stored flag instead of copying Checked, so the two stay in step only if they
        // agreed before the change.
        FormatterContext.PlayWebObjectAutomatically = !FormatterContext.PlayWebObjectAutomatically;
        Update();
    }

    protected override void OnCheckChanged(EventArgs e) => Execute();

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = HasProject && FormatterContext.WebObject is not null && FormatterContext.WebObject.VideoDisplayMode == Enums.VideoDisplayMode.InSlide;
        // Checked shows the flag even while the command is disabled.
        Checked = FormatterContext.PlayWebObjectAutomatically;
    }
}
