/*
 * Stage command that opens the editor for the image in the formatter's context. It first opens a
 * long-running undo group named after the command and adds that image to it.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon;

using global::Zaldaren.Design.Properties;
using global::Zaldaren.Drawing;
using global::Zaldaren.Resources;

public class ThreeSixtyDegreeImageEditCommand : ThreeSixtyDegreeImageStageCommand
{
    public override string Text => Resources.EditThreeSixtyDegreeImageCommandText;

    public override string ToolTipTitle => Resources.EditThreeSixtyDegreeImageTooltip;

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Narrows the base state. A null image or asset makes the nullable comparison false, so
        // the command is enabled only for an image whose asset exists and is not missing. Visible
        // was already set by the base from the wider test, so a missing asset leaves the button
        // visible but disabled.
        Enabled =
            Enabled &&
            !FormatterContext.ThreeSixtyDegreeImage?.Asset?.IsMissing == true;
    }

    internal ThreeSixtyDegreeImageEditCommand()
        : base() =>
        Image = StockResources.GetSharedImage(StockImages._16x16_Edit);

    protected override void OnExecute(params object[] values)
    {
        // The undo group is opened, with the image added, before the editor is set up.
        FormatterContext
            .BeginLongRunningUndoGrouping(Text)
            .Add(FormatterContext.ThreeSixtyDegreeImage);

        MainForm.SlideView.SetupThreeSixtyDegreeMediaEditor();
    }
}
