/*
 * Form View bold toggle: checked when the formatter context reports bold, with an unknown null
 * value treated as off. It is enabled only while rich text is being edited, the editor supports
 * bold and RibbonChunkFormViewTextCommand allows formatting.
 */
namespace ElbeLia.Commands.FormViewCommands {
    using Zaldaren.Design.Commands.Ribbon;
    using Zaldaren.Design.UI.Ribbon;

    /// <summary>
    /// Toggle button - Form View - Font - Bold button
    /// </summary>
    internal sealed class RibbonFormViewBoldCommand : RibbonFontBoldCommand {
        protected override void OnUpdate() {
            this.Checked = FormatterContext.Bold.GetValueOrDefault();
            this.Enabled = FormatterContext.EditingRtf
                && FormatterContext.SupportsFontStyle(Zaldaren.Windows.Forms.Spelling.EditorFontStyle.Bold)
                && RibbonChunkFormViewTextCommand.EditorSupportsFormatting;
        }
    }
}
