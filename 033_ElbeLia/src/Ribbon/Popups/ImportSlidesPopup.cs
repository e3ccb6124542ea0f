/*
 * Builds a popup holding one menu of five import items, each bound to a command fetched by name
 * through Command.GetCommand, and disposes that menu together with the popup.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using System.Windows.Forms;

namespace ElbeLia.Ribbon.Popups
{
    internal sealed class ImportSlidesPopup : RibbonPopup
    {
        private readonly RibbonMenu ribbonMenu;

        public ImportSlidesPopup()
        {
            ribbonMenu = new RibbonMenu();
            ribbonMenu.Items.Add(new RibbonMenuItem(Command.GetCommand("ImportPowerPoint")));
            ribbonMenu.Items.Add(new RibbonMenuItem(Command.GetCommand("ImportQuizMaker")));
            ribbonMenu.Items.Add(new RibbonMenuItem(Command.GetCommand("ImportEngage")));
            ribbonMenu.Items.Add(new RibbonMenuItem(Command.GetCommand("FromStory")));
            ribbonMenu.Items.Add(new RibbonMenuItem(Command.GetCommand("ImportQuestions")));            
            Items.Add(ribbonMenu);
        }

        protected override void Dispose(bool disposing)
        {
            // The base popup is disposed first and the owned menu after it, and the menu only when
            // disposing is true.
            base.Dispose(disposing);
            if (disposing)
                ribbonMenu.Dispose();
        }
    }
}
