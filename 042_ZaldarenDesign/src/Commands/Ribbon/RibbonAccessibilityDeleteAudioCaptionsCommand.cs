/*
 * Remove-audio-captions command renamed as a delete action; only its text and tooltip differ from
 * the base.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonAccessibilityDeleteAudioCaptionsCommand : RibbonAccessibilityRemoveAudioCaptionsCommand
{
    public override string Text => Resources.Delete;

    public override string ToolTipTitle => Resources.ClosedCaptionsDeleteToolTip;
}
