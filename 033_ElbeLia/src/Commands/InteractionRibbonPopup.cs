/*
 * Ribbon popup holding a single menu of insert-interaction commands, looked up by name. They fall
 * into an interactions group, a survey group, and an other group for the scrolling panel. The menu
 * is built in InitializeComponent when the popup is constructed and released in Dispose.
 * OnBeforePopup calls PopulateMenu each time the popup is about to open.
 */
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.Commands;
using ElbeLia.Shapes;
using ElbeLia.Properties;
using Zaldaren.Design;

namespace ElbeLia.Commands
{
    public sealed class InteractionRibbonPopup : RibbonPopup
    {
        #region Private Fields

        /// <summary>
        /// The menu built in InitializeComponent and exposed read-only through Menu; it is null
        /// after disposal.
        /// </summary>
        private RibbonMenu menu;

        #endregion Private Fields

        #region Properties

        public RibbonMenu Menu
        {
            get
            {
                return menu;
            }
        }

        #endregion Properties

        #region Protected Methods

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);
            // Runs after the base handler on every opening.
            PopulateMenu();
        }

        #endregion Protected Methods

        #region Public Methods

        public void PopulateMenu()
        {
        }

        #endregion Public Methods

        #region Constructors

        public InteractionRibbonPopup()
        {
            // Command.GetCommand is called for each name here, once per popup, so the items
            // reflect the commands it returns at construction time.
            InitializeComponent();
        }

        #endregion Constructors

        #region Ugly Generated Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The menu is disposed only on explicit disposal. Clearing the field afterwards makes
            // a second Dispose skip it and makes Menu return null.
            if (disposing)
            {
                if (menu != null)
                {
                    menu.Dispose();
                    menu = null;
                }
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            menu = new RibbonMenu();

            string interactionMenu = Resources.Interactions;
            string surveyMenu = Resources.SurveyInteractions;

            string[] interactionCommands =
            {
                "InsertTrueFalseInteraction",
                "InsertMultipleChoiceInteraction",
                "InsertMultipleResponseInteraction",
                "InsertTextEntryInteraction",
                "InsertWordBankInteraction",
                "InsertMatchingDragDropInteraction",
                "InsertMatchingDropDownInteraction",
                "InsertSequenceDragDropInteraction",
                "InsertSequenceDropDownInteraction",
                "InsertNumericInteraction",
                "InsertHotspotInteraction",
                "InsertLabeledGraphicInteraction"
            };

            string[] surveyCommands =
            {
                "InsertLikertInteraction",
                "InsertPickOneInteraction",
                "InsertPickManyInteraction",
                "InsertWhichWordInteraction",
                "InsertShortAnswerInteraction",
                "InsertEssayInteraction",
                "InsertRankingDragDropInteraction",
                "InsertRankingDropDownInteraction",
                "InsertHowManyInteraction",
                "InsertTabsInteraction"
            };

            foreach (string commandName in interactionCommands)
                menu.Items.Add(new RibbonMenuItem(Command.GetCommand(commandName), interactionMenu, false));

            foreach (string commandName in surveyCommands)
                menu.Items.Add(new RibbonMenuItem(Command.GetCommand(commandName), surveyMenu, false));

            RibbonMenuItem scrollingPanelItem = new RibbonMenuItem(Command.GetCommand("InsertScrollingPanel"), Resources.OtherMenuGroupName, false);
            menu.Items.Add(scrollingPanelItem);

            Items.Add(menu);
        }

        #endregion

        #endregion
    }
}
