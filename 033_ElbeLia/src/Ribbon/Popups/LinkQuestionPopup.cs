/*
 * Shows a heading above one menu of five link commands, each a new instance created for this
 * popup, and disposes that menu with the popup.
 */
using ElbeLia.Properties;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Ribbon.Popups;

namespace ElbeLia.Ribbon.Popups
{
    public sealed class LinkQuestionPopup : RibbonPopup
    {
        private RibbonMenu moveMenu;

        public LinkQuestionPopup()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Items.Add(new RibbonPopupHeading(Resources.LockQuestion));

            moveMenu = new RibbonMenu();
            moveMenu.Items.Add(new RibbonMenuItem(new LinkQuestionAboveCommand(), "", false));
            moveMenu.Items.Add(new RibbonMenuItem(new LinkQuestionBelowCommand(), "", false));
            moveMenu.Items.Add(new RibbonMenuItem(new LinkTopGroupCommand(), "", false));
            moveMenu.Items.Add(new RibbonMenuItem(new LinkBottomGroupCommand(), "", false));
            moveMenu.Items.Add(new RibbonMenuItem(new RemoveLinkCommand(), "", false));

            Items.Add(moveMenu);

        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing && moveMenu != null)
            {
                moveMenu.Dispose();
                moveMenu = null;
            }
        }
    }
}
