/*
 * A ribbon popup holding one menu with the move-questions-up and move-questions-down commands; the
 * menu is built in the constructor and disposed with the popup.
 */
using System.ComponentModel;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
    [DesignTimeVisible(false)]
    public sealed class MoveQuestionPopup : RibbonPopup
    {
        private RibbonMenu moveMenu;

        public MoveQuestionPopup()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            moveMenu = new RibbonMenu();
            moveMenu.Items.Add(new RibbonMenuItem(Command.GetCommand("MoveQuestionsUp"), string.Empty, false));
            moveMenu.Items.Add(new RibbonMenuItem(Command.GetCommand("MoveQuestionsDown"), string.Empty, false));
            Items.Add(moveMenu);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // Only the disposing path releases the menu, and the field is nulled so a repeated
            // Dispose skips it.
            if (!disposing || moveMenu == null)
            {
                return;
            }

            moveMenu.Dispose();
            moveMenu = null;
        }
    }
}
