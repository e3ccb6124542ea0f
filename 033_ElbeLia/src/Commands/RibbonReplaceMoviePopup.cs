/*
 * Popup menu for replacing a video, filled from the sub-commands of the change-video context menu
 * command. It is rebuilt each time before it opens. A language heading at the top is shown only
 * when a multi-language project displays a non-primary language. Menu items whose command removes
 * video variants get that command's own menu as their only child.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel;
using System.Linq;

namespace ElbeLia.Commands
{
    public class RibbonReplaceMoviePopup : RibbonMenuContextPopup
    {
        private RibbonLanguagePopupHeading languagePopupHeading;
        private IContainer components;

        public RibbonReplaceMoviePopup()
        {
            PopulateMenu();
        }

        private void PopulateMenu()
        {
            // Clears the old entries and drops the previous heading, so repeated rebuilds do not
            // pile up duplicate items.
            Menu.Items.Clear();

            if (languagePopupHeading != null)
            {
                Items.Remove(languagePopupHeading);
                languagePopupHeading = null;
            }

            AddCommands(Command.GetCommand<ChangeVideoContextMenuCommand>().SubCommands);

            languagePopupHeading = new RibbonLanguagePopupHeading();
            // Index 0 places the heading above the commands just added.
            Items.Insert(0, languagePopupHeading);
        }

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            // Rebuilt on every opening, so the menu reflects the current commands.
            PopulateMenu();
            base.OnBeforePopup(e);

            var heading = languagePopupHeading;
            if (heading != null)
            {
                var project = ProjectProvider.Current;
                heading.Visible = project != null && project.IsMultiLanguageProject && !project.Languages.IsDisplayingPrimaryLanguage();
            }

            foreach (var menu in Items.OfType<RibbonMenu>())
            {
                foreach (var menuItem in menu.Items.OfType<RibbonMenuItem>())
                {
                    if (menuItem.Command is RemoveVariantsVideoCommand removeVariantsCommand)
                    {
                        menuItem.Items.Clear();
                        menuItem.Items.Add(removeVariantsCommand.Menu);
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
