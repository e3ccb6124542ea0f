/*
 * A variant of the insert-slide-master command, shown only when the current master's role is
 * Feedback, while the base shows only for Content. It keeps the base command's execution and adds
 * a popup of Feedback master choices, created on first access and disposed with the command.
 */
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon.SlideMasters
{
    public sealed class RibbonInsertFeedbackSlideMasterCommand : RibbonInsertSlideMasterCommand, IRibbonPopupCommand
    {
        private RibbonPopup popup;

        public IRibbonPopup Popup => this.popup ??= new InsertSlideMasterPopup();

        protected override void OnUpdate()
        {
            base.Enabled = View == Views.Master;
            base.Visible =  ProjectProvider.CurrentSlide?.MasterSlide?.Role == "Feedback";
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposing)
                return;

            this.popup?.Dispose();
            this.popup = null;
        }
    }
}
