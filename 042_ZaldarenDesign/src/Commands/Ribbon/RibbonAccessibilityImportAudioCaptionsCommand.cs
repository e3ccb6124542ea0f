/*
 * Turns the audio add-captions command into an Import entry by overriding only its ribbon text and
 * tooltip title.
 */
namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonAccessibilityImportAudioCaptionsCommand : RibbonAccessibilityAddAudioCaptionsCommand
    {
        public override string Text => Zaldaren.Resources.Properties.Resources.Import;

        public override string ToolTipTitle => Properties.Resources.ClosedCaptionsImportToolTip;
    }
}
