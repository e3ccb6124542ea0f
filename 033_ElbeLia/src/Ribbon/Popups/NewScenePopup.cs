/*
 * A ribbon popup holding a fixed menu of two commands, new simulation scene and new quiz scene.
 * The menu is built once in the constructor and released in Dispose.
 */
using System.ComponentModel;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
    [DesignTimeVisible(false)]
    public sealed class NewScenePopup : RibbonPopup
    {
        private RibbonMenu menu;

        private void InitializeComponent()
        {
            menu = new RibbonMenu();
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand("NewSimulationScene"), string.Empty, false));
            menu.Items.Add(new RibbonMenuItem(Command.GetCommand("NewQuizScene"), string.Empty, false));
            Items.Add(menu);
        }

        public RibbonMenu Menu => menu;

        /// <summary>
        /// Each time the popup is about to open, the base handler runs first and then PopulateMenu.
        /// </summary>
        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);
            PopulateMenu();
        }

        public void PopulateMenu()
        {
        }

        public NewScenePopup()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The menu is disposed only when disposing is true, and the field is nulled so a
            // second call does nothing.
            if (!disposing || menu == null)
            {
                return;
            }

            menu.Dispose();
            menu = null;
        }
    }
}
