/*
 * A context popup listing the sub-commands of the change-picture context command, with a language
 * heading placed above them. Before each showing, the heading is made visible only in a
 * multi-language project that is not displaying its primary language. Also before each showing,
 * every menu item whose command is a RemoveVariantsPictureCommand has its children replaced with
 * that command's Menu, so the submenu is refreshed every time the popup opens.
 */
using System.Linq;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    internal sealed class RibbonChangePicturePopup : RibbonMenuContextPopup
    {
        private RibbonLanguagePopupHeading languagePopupHeading;

        public RibbonChangePicturePopup()
        {
            InitializeMenuItems();
        }

        private void InitializeMenuItems()
        {
            AddCommands(Zaldaren.Design.Commands.Command.GetCommand<ChangePictureContextMenuCommand>().SubCommands);
            languagePopupHeading = new RibbonLanguagePopupHeading();
            // The heading is inserted at index 0 so that it appears above the added commands.
            Items.Insert(0, languagePopupHeading);
        }

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);

            if (languagePopupHeading != null)
                languagePopupHeading.Visible = ProjectProvider.Current.IsMultiLanguageProject && ProjectProvider.Current.Languages.IsDisplayingPrimaryLanguage() == false;

            foreach (var menu in Items.OfType<RibbonMenu>())
            {
                foreach (var menuItem in menu.Items.OfType<RibbonMenuItem>().Where(menuItem => menuItem.Command is RemoveVariantsPictureCommand))
                {
                    var command = (RemoveVariantsPictureCommand) menuItem.Command;
                    // The children are cleared first so that repeated showings do not stack copies
                    // of the command's menu.
                    menuItem.Items.Clear();
                    menuItem.Items.Add(command.Menu);
                }
            }
        }
    }
}
