/*
 * Ribbon button that opens a menu holding two table commands, delete columns and delete rows. The
 * button's own execute and update methods do nothing; the work happens in the commands behind the
 * menu items. The popup is created lazily and is disposed together with the command.
 */
using ElbeLia.Shared;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLiaProperties = ElbeLia.Properties;
namespace ElbeLia.Commands.TableCommands
{
    public sealed class RibbonTableDeleteCommand : Zaldaren.Design.Commands.BaseCommand, IRibbonPopupCommand
    {
        private RibbonPopup ribbonPopup;

        public IRibbonPopup Popup
        {
            // Created on first access and reused on every later access.
            get { return ribbonPopup ?? (ribbonPopup = new RibbonTableDeletePopup()); }
        }

        public override string Text
        {
            get { return ElbeLiaProperties.Resources.DeleteTableCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return ElbeLiaProperties.Resources.DeleteTableCommandTooltip; }
        }

        public RibbonTableDeleteCommand()
        {
            Image = SR.GetSharedImage(SharedImages.DeleteTable);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposing) return;
            // The popup is disposed only if it was ever created.
            ribbonPopup?.Dispose();
            ribbonPopup = null;
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
        }
    }

    public sealed class RibbonTableDeletePopup : RibbonPopup
    {
        private readonly RibbonMenu ribbonMenu;

        /// <summary>
        /// Each menu item wraps a new command instance that belongs to this popup; disposing the
        /// popup disposes the menu.
        /// </summary>
        public RibbonTableDeletePopup()
        {
            ribbonMenu = new RibbonMenu();
            ribbonMenu.Items.Add(new RibbonMenuItem(new RibbonTableDeleteColumnsCommand()));
            ribbonMenu.Items.Add(new RibbonMenuItem(new RibbonTableDeleteRowsCommand()));
            Items.Add(ribbonMenu);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (!disposing) return;
            ribbonMenu.Dispose();
        }
    }
}
