/*
 * Builds the localization help menu once. It holds a single localization item, and that item
 * carries a nested menu. The nested menu has a quick-start guide entry in the help group and
 * share-feedback and user-research entries in the feedback group.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

using Zaldaren.Ribbon.Items.Menuing;

namespace ElbeLia.Commands.Localization;

internal class RibbonLocalizationHelpMenu : Menu
{
    private const string HelpGroupName = "help";
    private const string FeedbackGroupName = "feedback";
    private bool initialized;

    public void InitializeMenu()
    {
        // Later calls return here, so the entries are never added twice.
        if (this.initialized)
        {
            return;
        }
        this.initialized = true;


        RibbonLocalizationMenuItem localizationMenuItem = new RibbonLocalizationMenuItem(Command.GetCommand<RibbonLocalizationHelpMenuCommand>());

        Menu helpMenu = new Menu();

        helpMenu.Items.Add(
            new RibbonMenuItem(
                Command.GetCommand<RibbonLocalizationQuickStartGuideCommand>(), 
                HelpGroupName));

        helpMenu.Items.Add(
            new RibbonMenuItem(
                Command.GetCommand<RibbonLocalizationShareFeedbackCommand>(),
                FeedbackGroupName));

        helpMenu.Items.Add(
            new RibbonMenuItem(
                Command.GetCommand<RibbonLocalizationUserResearch>(),
                FeedbackGroupName));

        // The nested menu hangs off the localization item, and only that item is added to this
        // menu itself.
        localizationMenuItem.Items.Add(helpMenu);

        this.Items.Add(localizationMenuItem);

    }
}
