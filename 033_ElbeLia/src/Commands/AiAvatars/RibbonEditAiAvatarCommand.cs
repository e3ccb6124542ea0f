/*
 * Ribbon variant of the edit-avatar command that keeps the base update and execute behaviour and
 * swaps in ribbon text, tooltip and image. It also exposes a diagnostic popup that is built on
 * first access while the diagnostic feature is on. Dispose releases that popup.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Properties;

namespace ElbeLia.Commands.AiAvatars
{
    using Resources = ElbeLia.Properties.Resources;

    public sealed class RibbonEditAiAvatarCommand : EditAiAvatarCommand, IRibbonPopupCommand
    {
        private AiAvatarEditRibbonPopup? popup;

        public override string Text => Resources.RibbonEditAiAvatarCommandText;

        public override string ToolTipTitle => Resources.EditAiAvatarCommandToolTip;

        public IRibbonPopup? Popup
            => Features.DiagnosticCommands.IsAvailable()
                ? popup ??= new AiAvatarEditRibbonPopup()
                : null;

        public RibbonEditAiAvatarCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.RegenerateAvatar);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing is false)
            {
                return;
            }
            // Clearing the field means a later Popup access builds a new popup instead of
            // returning the disposed one.
            popup?.Dispose();
            popup = null;
        }
    }
}
