/*
 * A localization menu item for updating translations, holding a one-entry submenu. The entry runs
 * this item's own command, and ShowNovaCreditState swaps the entry's image to match a credit
 * state.
 */
using System.Drawing;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands.Localization;

internal class RibbonUpdateTranslationMenuItem : RibbonLocalizationMenuItem
{
    public RibbonUpdateTranslationMenuItem(string groupName) : base(Zaldaren.Design.Commands.Command.GetCommand<RibbonUpdateTranslationsMenuCommand>(), groupName)
    {
        // The wrapper calls this.Command when run, so the entry and the item itself trigger the
        // same command. The submenu field is already set at this point, because field initializers
        // run before the constructor body.
        this.updateTranslationsSubMenuItem = new RibbonMenuItem(new ActionWrapperCommand(Properties.Resources.UpdateTranslations, true, () => { this.Command.Execute();}), "");
        this.updateTranslationSubMenu.Items.Add(this.updateTranslationsSubMenuItem);
        this.Items.Add(this.updateTranslationSubMenu);
    }

    private readonly RibbonMenuItem updateTranslationsSubMenuItem;
    private readonly RibbonMenu updateTranslationSubMenu = new RibbonMenu();

    public void ShowNovaCreditState(UpdateTranslationsNovaCreditState state)
    {
        // Blocked shows a grey info icon and SpendsNovaCredits shows an animated shield. Any other
        // state clears the image.
        this.updateTranslationsSubMenuItem.Image = state switch
        {
            UpdateTranslationsNovaCreditState.Blocked => StockResources.GetSharedImage(StockImages.GreyInfo16),
            UpdateTranslationsNovaCreditState.SpendsNovaCredits => StockResources.GetSharedImage(StockImages.NovaShieldAnimatedBlue),
            _ => null
        };
    }
}
