/*
 * A context popup listing the sub-commands of the change-audio context command. Unlike the picture
 * version, the language heading is created only when the localization feature is available. Before
 * each showing, the heading, if it exists, is shown only for a multi-language project that is not
 * displaying its primary language. Each menu item whose command is a RemoveVariantsAudioCommand
 * then has its children replaced by that command's current Menu.
 */
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups
{
    internal sealed class RibbonChangeSoundPopup : RibbonMenuContextPopup
    {
        private RibbonLanguagePopupHeading languagePopupHeading;

        public RibbonChangeSoundPopup()
        {
            InitializeMenuItems();
        }

        private void InitializeMenuItems()
        {
            AddCommands(Zaldaren.Design.Commands.Command.GetCommand<ChangeAudioContextMenuCommand>().SubCommands);
            // When localization is unavailable, the heading field stays null; OnBeforePopup checks
            // for this.
            if (Features.Localization.IsAvailable(false))
            {
                languagePopupHeading = new RibbonLanguagePopupHeading();
                Items.Insert(0, languagePopupHeading);
            }
        }

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);

            if (languagePopupHeading != null)
                languagePopupHeading.Visible = ProjectProvider.Current.IsMultiLanguageProject && ProjectProvider.Current.Languages.IsDisplayingPrimaryLanguage() == false;

            foreach (var item in this.Items)
            {
                var menu = item as RibbonMenu;
                if (menu != null)
                {
                    // The items are copied with ToList before any child collections are changed.
                    foreach (var menuItem in menu.Items.OfType<RibbonMenuItem>().ToList())
                    {
                        var command = menuItem.Command as RemoveVariantsAudioCommand;
                        if (command != null)
                        {
                            menuItem.Items.Clear();
                            menuItem.Items.Add(command.Menu);
                        }
                    }
                }
            }
        }

    }
}
