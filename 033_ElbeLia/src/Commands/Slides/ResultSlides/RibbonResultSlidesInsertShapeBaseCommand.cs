using System;
using Zaldaren.Design.Commands;
using Zaldaren.Design;

namespace ElbeLia.Commands.Slides.ResultSlides;

/// <summary>
/// Base for toggle-style draw commands. Checked means a shape is being drawn, and adding or
/// cancelling a shape clears it.
/// </summary>
internal abstract class RibbonResultSlidesInsertShapeBaseCommand : NewDrawingShapeCommand
{
    protected override void OnExecute(params object[] values)
    {
        base.OnExecute(values);

        // A second click while drawing unchecks the command.
        Checked = !Checked;
    }

    protected override void OnAddShape(StageOperationEventArgs e)
    {
        base.OnAddShape(e);

        Checked = false;
    }

    protected override void OnCancelShape(StageOperationCancelEventArgs e)
    {
        base.OnCancelShape(e);

        Checked = false;
    }

    protected override void OnCheckChanged(EventArgs e)
    {
        base.OnCheckChanged(e);

        // Since we need to enable/disable this command when we check/uncheck this
        // command we need to update this command.
        Update(null);
    }
}
