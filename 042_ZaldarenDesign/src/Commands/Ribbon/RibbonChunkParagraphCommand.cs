/*
 * Paragraph chunk, created through subclasses, whose launcher opens the paragraph dialog for the
 * active text editor. It is enabled only while rich text is edited on a slide.
 */
using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public class RibbonChunkParagraphCommand : RibbonChunkCommand
{
    protected RibbonChunkParagraphCommand()
    {
        Visible = true;
        Enabled = false;

        Events |= ProjectEvent.ViewChanged;

        Image = StockResources.GetSharedImage(StockImages.WhiteParagraphDialogLauncher255);
        
        // Each change in the formatter context triggers Update, so enablement follows text editing
        // between project events.
        FormatterContext.Change += (s,e) =>
        {
            Update();
        };
    }

    public override string Text => Resources.RibbonChunkParagraphCommandText;

    public override string ToolTipTitle => "Paragraph|Fine-tune the layout of the current paragraph, including spacing, indentation, and more.";

    protected override void OnExecute(params object[] values)
    {
        try
        {
            // The popup-open flag covers the dialog and the refocus step. The finally block clears
            // it even when either of them throws.
            MainFormBase.Current.SetRibbonPopUpOpen(true);
            ParagraphDialog.Show(FormatterContext.TextEditor);
            Stage.ReFocusNotesPaneIfNeeded();
        }
        finally
        {
            MainFormBase.Current.SetRibbonPopUpOpen(false);
        }
        
    }
    /// <summary>
    /// This replaces the base rule and does not call it.
    /// </summary>
    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = FormatterContext.EditingRtf && EditingSlide;
    }
}
