using Zaldaren.Design.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

/// <summary>
/// Resets the picture being formatted and its size, as one undoable, wait-cursor step.
/// </summary>
public sealed class ResetPictureAndSizeCommand : BaseCommand
{
    internal ResetPictureAndSizeCommand()
    {
        Events = ProjectEvent.None;
        Image = StockResources.GetSharedImage(StockImages.ResetPicture);
        ShowF1 = false;
    }

    public override string Text => Resources.ResetPictureAndSizeText;

    public override string ToolTipTitle => string.Empty;

    protected override void OnExecute(params object[] values)
    {
        // The slide view is reset before the picture changes.
        SlideView?.Reset();

        using (UndoManager.BeginUndoGrouping(Resources.ResetPictureAndSizeTransactionName))
        using (new WaitCursor())
        {
            FormatterContext.ResetPicture(true);
        }
    }

    protected override void OnUpdate()
    {
        // Enabled only with an open project and a picture in the formatter.
        Enabled = HasProject && FormatterContext.Picture is not null;
        Visible = true;
    }
}
