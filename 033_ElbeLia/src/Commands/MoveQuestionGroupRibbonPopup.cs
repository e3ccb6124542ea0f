/*
 * A ribbon popup holding a single menu with the move-group-up and move-group-down commands, built
 * when the popup is constructed. PopulateMenu is called each time before the popup opens.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;

using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands
{
    public sealed class MoveQuestionGroupRibbonPopup : RibbonPopup
    {
        private RibbonMenu menu;

        /// <summary>
        /// Each menu item wraps a new command instance owned by this popup's menu.
        /// </summary>
        private void InitializeComponent()
        {
           this.menu = new RibbonMenu();

            // Menu Items

            this.menu.Items.Add( new RibbonMenuItem( new MoveGroupUpCommand(), string.Empty, false ) );
            this.menu.Items.Add( new RibbonMenuItem( new MoveGroupDownCommand(), string.Empty, false ) );

            this.Items.Add( this.menu );
        }

        public RibbonMenu Menu => this.menu;

        protected internal override void OnBeforePopup( BeforePopupEventArgs e )
        {
            base.OnBeforePopup( e );

            // Runs after the base handler, before each display of the popup.
            PopulateMenu();
        }

        public void PopulateMenu()
        {
        }

        public MoveQuestionGroupRibbonPopup()
        {
            InitializeComponent();
        }

        protected override void Dispose( bool disposing )
        {
            base.Dispose( disposing );

            // The menu is released only on explicit disposal and then cleared, so a second Dispose
            // call does nothing more.
            if( disposing && this.menu != null )
            {
                this.menu.Dispose();
                this.menu = null;
            }
        }

    }
}
