/*
 * Font chunk whose launcher opens the font dialog for the active text editor. It always stays
 * visible, but is enabled only while rich text is being edited on a slide.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Forms;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkFontCommand : RibbonChunkCommand
{
    internal RibbonChunkFontCommand()
    {
        Visible = true;
        Enabled = false;

        Events |= ProjectEvent.ViewChanged;
        
        Image = StockResources.GetSharedImage(StockImages.WhiteFontDialogLauncher255);

        QuickAccessKey = "FN";
        
        // Calls Update whenever the formatter context changes, so enablement follows text editing
        // even between project events.
        FormatterContext.Change += (s,e) =>
        {
            Update();
        };
    }

    public override string Text => Resources.RibbonChunkFontCommandText;

    public override string ToolTipTitle => "Font|Customize your text using advanced font and character options to give it the exact look you want.\r\n\r\nYou can add a variety of styles and colors to your test, as well as visual effects, like strikethrough, superscript, and all caps.";

    protected override void OnExecute(params object[] values)
    {
        try
        {
            // The ribbon popup-open flag stays raised while the dialog is shown. The finally block
            // clears it even if Show or refocusing the notes pane throws.
            MainFormBase.Current.SetRibbonPopUpOpen(true);
            FontDialog.Show(FormatterContext.TextEditor);
            Stage.ReFocusNotesPaneIfNeeded();
        }
        finally
        {
            MainFormBase.Current.SetRibbonPopUpOpen(false);
        }
        
    }
    /// <summary>
    /// This override replaces the base rule entirely and does not call it.
    /// </summary>
    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = FormatterContext.EditingRtf && EditingSlide;
    }
}
