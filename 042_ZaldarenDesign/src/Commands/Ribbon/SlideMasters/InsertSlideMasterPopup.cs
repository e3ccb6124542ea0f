/*
 * A popup holding one menu with the accessible, modern and classic Feedback master commands, each
 * fetched through Command.GetCommand.
 */
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon.SlideMasters
{
    public sealed class InsertSlideMasterPopup : RibbonPopup
    {
        public RibbonMenu Menu
        { get; private set; }

        public InsertSlideMasterPopup()
        {
            this.Menu = new RibbonMenu();

            this.Menu.Items.Add(new RibbonMenuItem(Command.GetCommand<InsertAccessibleFeedbackMasterCommand>(), "", false));
            this.Menu.Items.Add(new RibbonMenuItem(Command.GetCommand<InsertModernFeedbackMasterCommand>(), "", false));
            this.Menu.Items.Add(new RibbonMenuItem(Command.GetCommand<InsertClassicFeedbackMasterCommand>(), "", false));
            
            this.Items.Add(this.Menu);
        }

        protected override void Dispose(bool disposing)
        {
            // The base is disposed first. The menu is disposed and cleared only on an explicit
            // Dispose, not from a finalizer.
            base.Dispose(disposing);

            if (!disposing)
                return;

            this.Menu?.Dispose();
            this.Menu = null;
        }
    }
}
