/*
 * Opens the application menu at the localization entry. Both execute and update look for the first
 * main menu item whose command is a RibbonLocalizationMenuCommand.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Ribbon;
using System.Linq;
using ElbeLia.Commands.Localization;

namespace ElbeLia.Commands.Localization;

public class RibbonManageLanguagesCommand : BaseCommand
{
    public override string Text { get; }
    public override string ToolTipTitle { get; }
    protected override void OnExecute(params object[] values)
    {
        RibbonMainMenuItem? lastFileCommand = MainForm.Ribbon.ApplicationMenu.Items
            .OfType<RibbonMainMenuItem>()
            .FirstOrDefault(i => i.Command is RibbonLocalizationMenuCommand);

        // With no such entry there is nothing to open, so executing does nothing.
        if (lastFileCommand == null)
            return;

        MainForm.Ribbon.OpenFileMenu(lastFileCommand);
    }

    protected override void OnUpdate()
    {
        RibbonMainMenuItem lastFileCommand = MainForm.Ribbon.ApplicationMenu.Items
                                                     .OfType<RibbonMainMenuItem>().FirstOrDefault(i => i.Command is RibbonLocalizationMenuCommand);

        // Visible and enabled are set together, and both are true only while that entry exists in
        // the application menu.
        this.Visible = this.Enabled = lastFileCommand != null;
    }
}
