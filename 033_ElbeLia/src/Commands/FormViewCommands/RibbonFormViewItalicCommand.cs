/*
 * Form View italic toggle: checked when the formatter context reports italic, with null treated as
 * off. It is enabled only while rich text is being edited, the editor supports italic and
 * RibbonChunkFormViewTextCommand allows formatting.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using Zaldaren.Design.Commands.Ribbon;
    using Zaldaren.Design.UI.Ribbon;

    /// <summary>
    /// Toggle button - Form View - Font - Italic button
    /// </summary>
    internal sealed class RibbonFormViewItalicCommand : RibbonFontItalicCommand {
        protected override void OnUpdate() {
            this.Checked = FormatterContext.Italic.GetValueOrDefault();
            this.Enabled = FormatterContext.EditingRtf
                && FormatterContext.SupportsFontStyle(Zaldaren.Windows.Forms.Spelling.EditorFontStyle.Italic)
                && RibbonChunkFormViewTextCommand.EditorSupportsFormatting;
        }
    }
}
