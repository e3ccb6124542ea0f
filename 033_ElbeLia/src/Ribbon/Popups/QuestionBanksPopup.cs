using System.Collections.Generic;
using System.ComponentModel;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using ElbeLia.Commands;
using ElbeLia.Quiz;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
    [DesignTimeVisible(false)]
    public sealed class QuestionBanksPopup : RibbonPopup
    {
        private RibbonMenu menu;

        private void InitializeComponent()
        {
            menu = new RibbonMenu();
            Items.Add(menu);
        }

        public RibbonMenu Menu => menu;

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);
            PopulateMenu();
        }

        public void PopulateMenu()
        {
            // Items are copied out first so they can be disposed without changing the collection
            // being looped over.
            List<RibbonMenuItem> list = new List<RibbonMenuItem>();
            foreach (RibbonMenuItem item in menu.Items)
            {
                list.Add(item);
            }
            foreach (RibbonMenuItem ribbonMenuItem in list)
            {
                ribbonMenuItem.Dispose();
            }
            // Rebuilt on every opening: the new-slide command, one entry per bank, then the
            // new-bank and manage-banks commands.
            menu.Items.Clear();
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonNewSlideFromQuestionBankCommand>(), "Commands", false));
            Story currentProject = StoryFile.CurrentProject;
            if (currentProject != null)
            {
                foreach (var questionBank in currentProject.QuizManager.QuestionBanks)
                {
                    // Each bank is cast to IQuestionBankScene; a bank that is not one throws here.
                    var ribbonMenuItem = new QuestionBankRibbonMenuItem((IQuestionBankScene)questionBank);
                    menu.Items.Add(ribbonMenuItem);
                }
            }
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonNewQuestionBankCommand>(), "Commands", false));
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonManageQuestionBanksCommand>(), "Commands", false));
        }

        public QuestionBanksPopup()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (!disposing || menu == null)
            {
                return;
            }

            menu.Dispose();
            menu = null;
        }
    }
}
