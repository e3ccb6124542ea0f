/*
 * Reuses the video caption export command and replaces only its ribbon text and tooltip title with
 * the translation-export menu text and the captions-export tooltip strings.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonAccessibilityExportWithEditorVideoCaptionsCommand : RibbonAccessibilityExportVideoCaptionsCommand
    {
        public override string Text => Properties.Resources.RibbonExportTranslationMenuCommandText;

        /// <inheritdoc />
        public override string ToolTipTitle => Properties.Resources.ClosedCaptionsExportToolTip;
    }
}
