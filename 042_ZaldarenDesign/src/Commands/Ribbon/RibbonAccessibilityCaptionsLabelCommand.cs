/*
 * Fixed captions label with no action. On each update it is enabled exactly when the current media
 * supports closed captions, and disabled otherwise.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public abstract class RibbonAccessibilityCaptionsLabelCommand<T> : RibbonClosedCaptionsCommandBase<T>
    where T : IClosedCaptionedMedia<T>
{
    public override string Text => Resources.ClosedCaptionsLabel;

    public override string ToolTipTitle => Resources.ClosedCaptionsFileTooltip;

    protected override void OnExecute(params object[] values)
    {
    }

    protected override void OnUpdate()
    {
        Enabled = SupportsClosedCaptions;
    }
}
