using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

/// <summary>
/// Same as removing audio captions, labelled as Delete.
/// </summary>
public sealed class RibbonAccessibilityDeleteAudioCaptionsCommand : RibbonAccessibilityRemoveAudioCaptionsCommand
{
    public override string Text => Resources.Delete;

    public override string ToolTipTitle => Resources.ClosedCaptionsDeleteToolTip;
}
