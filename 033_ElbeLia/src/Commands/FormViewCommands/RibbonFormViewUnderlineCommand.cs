/*
 * Form View underline toggle: checked when the formatter context reports underline, with null
 * treated as off. It is enabled only while rich text is being edited, the editor supports
 * underline and RibbonChunkFormViewTextCommand allows formatting.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using Zaldaren.Design.Commands.Ribbon;
    using Zaldaren.Design.UI.Ribbon;

    /// <summary>
    /// Toggle button - Form View - Font - Underline button
    /// </summary>
    internal sealed class RibbonFormViewUnderlineCommand : RibbonFontUnderlineCommand {
        protected override void OnUpdate() {
            this.Checked = FormatterContext.Underline.GetValueOrDefault();
            this.Enabled = FormatterContext.EditingRtf
                && FormatterContext.SupportsFontStyle(Zaldaren.Windows.Forms.Spelling.EditorFontStyle.Underline)
                && RibbonChunkFormViewTextCommand.EditorSupportsFormatting;
        }
    }
}
