/*
 * Removes the closed-captions asset from the current media, for any media type that meets the
 * generic constraint. OnUpdate shows the command when media exists and supports captions. It
 * enables the command only when an asset is present and nothing is generating. OnExecute clears
 * the asset by setting it to null.
 */
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon
{
    public abstract class RibbonAccessibilityRemoveCaptionsCommand<T> : RibbonClosedCaptionsCommandBase<T>
        where T : IClosedCaptionedMedia<T>
    {
        public override string Text => string.Empty;

        public override string ToolTipTitle => Properties.Resources.ClosedCaptionsRemoveTooltip;

        protected RibbonAccessibilityRemoveCaptionsCommand()
        {
            Image = Zaldaren.Resources.Properties.Resources.ClosedCaptionDelete;
            QuickAccessKey = "R";
        }

        protected override void OnExecute(params object[] values)
        {
            // These checks repeat the enable conditions, so execution does nothing when captions
            // are unsupported or already absent.
            if (!SupportsClosedCaptions || ClosedCaptionsAsset == null)
            {
                return;
            }

            ClosedCaptionsAsset = null;
        }

        protected override void OnUpdate()
        {
            Visible = Media != null && SupportsClosedCaptions;
            // Visibility and enablement differ: supported media without captions shows a disabled
            // button.
            Enabled = SupportsClosedCaptions && ClosedCaptionsAsset != null && IsNotGenerating;
        }
    }
}
