/*
 * Shared base for ribbon commands that edit the closed captions of one media type, built on the
 * add-captions command. The label changes depending on whether the AI assistant subscription
 * feature is available, and the command is shown only when a captions asset exists.
 */
namespace Zaldaren.Design.Commands.Ribbon;

using Zaldaren.ClosedCaptions;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;

public abstract class RibbonEditCaptionsCommand<T> : RibbonAddCaptionsCommand<T> where T : IClosedCaptionedMedia<T>
{
    public override string Text
    {
        get
        {
            return Features.AiAssistantSubscription.IsAvailable() ? Resources.ManageCaptions: Resources.EditCaptions;
        }
    }

    public override string ToolTipTitle
    {
        get
        {
            return Resources.ClosedCaptionsEditToolTip;
        }
    }

    protected RibbonEditCaptionsCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.ClosedCaptionWizard);
    }

    protected override void OnUpdate()
    {
        Visible = ClosedCaptionsAsset != null;
        // Enabled needs both a captions asset and support by the captions editor, so a visible
        // command can still be disabled.
        Enabled = ClosedCaptionsAsset != null && IsSupportedByClosedCaptionsEditor;
    }
}
