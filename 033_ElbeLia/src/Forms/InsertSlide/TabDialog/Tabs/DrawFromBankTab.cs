/*
 * Tab that pairs a DrawFromBankPanel with an InsertButtons set. The Insert button's InsertClicked
 * event is forwarded to the panel's NotifyInsertClicked. When the tab is activated, it shows and
 * focuses its buttons and makes the Insert button the dialog's AcceptButton, so Enter, or a double
 * click on a tab box when the dialog allows it, triggers the insert.
 */
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.ButtonSets;
using ElbeLia.Forms.InsertSlide.TabDialog.Tabs.Panels.Quizzing;
using ElbeLia.Properties;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs
{
    sealed class DrawFromBankTab : InsertSlideTab
    {
        /// <summary>
        /// Both typed properties cast the base values with as, so each returns null if the base
        /// holds another type.
        /// </summary>
        public new InsertButtons Buttons
        {
            get
            {
                return base.Buttons as InsertButtons;
            }
        }

        public new DrawFromBankPanel UI
        {
            get { return base.UI as DrawFromBankPanel; }
        }


        public DrawFromBankTab()
            : base(new DrawFromBankPanel(), new InsertButtons(), null, ElbeLia.Properties.Resources.DrawFromBankTab, Zaldaren.InProductContentId.DrawFromBankTab)
        {
            this.AttachUiEvents();
        }

        /// <summary>
        /// Runs Activating itself and then sets the dialog's accept button. The dialog is found
        /// from the UI's parent form.
        /// </summary>
        public override void Activated()
        {
            this.Activating();

            this.Buttons.Show();
            this.Buttons.SetFocus();

            var dialog = this.UI.FindForm() as InsertSlidesTabDialog;
            dialog.AcceptButton = this.Buttons.InsertButton;
        }

        private void AttachUiEvents()
        {
            this.Buttons.InsertClicked += this.ButtonsInsertClicked;
        }

        /// <summary>
        /// Passes the click straight on to the panel, which carries out the insert.
        /// </summary>
        private void ButtonsInsertClicked(object sender, System.EventArgs e)
        {
            this.UI.NotifyInsertClicked();
        }
    }
}
