using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// The fill popup's "Picture..." entry (found by name, "PictureFill"): browses for a picture and
/// fills the selected shapes with it, stretched, as one undo step. The dial face and slider track
/// entries derive from it and fill their own part.
/// </summary>
public class PictureFillCommand : BaseCommand
{
    protected PictureFillCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.TextureFill);
    }

    public override string Text => Properties.Resources.PictureFillCommandText;

    public override string ToolTipTitle => Properties.Resources.PictureFillCommandToolTipTitle;

    protected override void OnExecute(params object[] values)
    {
        if (new MediaBrowser().Browse(out string fileName))
        {
            using (UndoManager.BeginUndoGrouping(Properties.Resources.PictureFillCommandTransactionName))
            {
                UI.Ribbon.FormatterContext.SetPictureFill(fileName, false);
            }
        }
    }

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = EditingSlide;
    }
}
