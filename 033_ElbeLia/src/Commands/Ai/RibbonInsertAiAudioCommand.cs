using Zaldaren.Design.Ai.Audio;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands.Ai
{
    /// <summary>
    /// Represents the Insert Audio ribbon command.
    /// </summary>
    internal sealed class RibbonInsertAiAudioCommand : InsertAiAudioCommand, IRibbonPopupCommand
    {
        /// <summary>
        /// Created on first access to Popup and owned by this command, which disposes it.
        /// </summary>
        private AiAudioRibbonPopup popup;

        /// <summary>
        /// Creates a new RibbonInsertAiAudioCommand instance.
        /// </summary>
        public RibbonInsertAiAudioCommand()
        {
            QuickAccessKey = "MA";
            Image = SR.GetSharedImage(SharedImages.AiAudio);
        }

        /// <summary>
        /// Gets the ribbon text for the command.
        /// </summary>
        public override string Text => ElbeLia.Properties.Resources.RibbonInsertAiAudioCommandText;

        /// <summary>
        /// Gets the tooltip title for the ribbon control.
        /// </summary>
        public override string ToolTipTitle => ElbeLia.Properties.Resources.RibbonInsertAiAudioCommandToolTip;

        /// <summary>
        /// Gets the enum selection type used by this command to track what content is being added.
        /// </summary>
        protected override AiAudioServiceType ServiceType => AiAudioServiceType.Voices;

        /// <summary>
        /// Gets the source identifier included with AI asset search analytics.
        /// </summary>
        protected override string AnalyticsTriggeredFrom => "menu_bar_ribbon_insert_ai_audio";

        /// <summary>
        /// Gets the popup shown by the ribbon control, creating it on first use.
        /// </summary>
        public IRibbonPopup Popup => popup ??= new AiAudioRibbonPopup();

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposing)
                return;

            // Disposed only on explicit disposal, and cleared so that Popup would create a new
            // instance if it were read again.
            popup?.Dispose();
            popup = null;
        }
    }
}
