/*
 * Builds the timeline layer context menu entries for changing audio, changing video and captions,
 * each filled from a command's sub-commands. In multi-language projects the audio and video menus
 * also depend on the language on display. While the primary language is shown, each
 * remove-variants item gets its command's own menu attached as children. For any other language, a
 * language heading is placed at the top of the menu.
 */
using System.Linq;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Globalization;
using Zaldaren.ProjectVisitor;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Timeline.View.Layers;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design;

internal class TimelineContextMenu : TimeLayerContextMenu
{
    protected override void AddChangeAudioMenu(string menuGroup)
    {
        // Without sound in the formatter context, no audio entry is added at all.
        if (FormatterContext.Sound == null) return;

        var audioMenu = AddItem("ChangeAudioContextMenu", menuGroup);
        var command = Command.GetCommand<ChangeAudioContextMenuCommand>();
        RibbonMenuContextPopup.AddSubCommands(audioMenu, command.SubCommands);
        var project = ProjectProvider.Current;
        {
            if (project.IsMultiLanguageProject)
            {
                // For the primary language, the remove-variants submenus are wired up. For any
                // other language, the heading is inserted at index 0 so it comes before every
                // sub-command.
                if (project.Languages.IsDisplayingPrimaryLanguage())
                    foreach (var item in audioMenu.Items)
                    {
                        // Only nested RibbonMenu items are searched. The ToList copy fixes the set
                        // of items before children are added to them.
                        if (item is RibbonMenu menu)
                            foreach (var removeVariantCommandItem in
                                     menu.Items.OfType<RibbonMenuItem>().ToList())
                                if (removeVariantCommandItem.Command is
                                    RemoveVariantsAudioCommand removeVariantsVideoCommand)
                                    removeVariantCommandItem.Items.Add(removeVariantsVideoCommand.Menu);
                    }
                else
                    audioMenu.Items.Insert(0, new RibbonLanguagePopupHeading());
            }
        }
    }

    protected override void AddChangeVideoMenu(string menuGroup)
    {
        if (FormatterContext.Video == null)
            return;
        var videoMenu = AddItem("ChangeVideoContextMenu", menuGroup);

        var command = Command.GetCommand<ChangeVideoContextMenuCommand>();
        RibbonMenuContextPopup.AddSubCommands(videoMenu, command.SubCommands);
        var project = ProjectProvider.Current;
        {
            // Single-language projects keep the menu exactly as the sub-commands built it.
            if (!project.IsMultiLanguageProject)
                return;
            if (project.Languages.IsDisplayingPrimaryLanguage())
                foreach (var item in videoMenu.Items.OfType<RibbonMenu>())
                foreach (var removeVariantItem in item.Items.OfType<RibbonMenuItem>()
                             .Where(item => item.Command is RemoveVariantsVideoCommand))
                {
                    // This cast cannot fail because the Where filter kept only items whose command
                    // is a RemoveVariantsVideoCommand.
                    var removeVariantCommand = (RemoveVariantsVideoCommand) removeVariantItem.Command;
                    removeVariantItem.Items.Add(removeVariantCommand.Menu);
                }
            else
                videoMenu.Items.Insert(0, new RibbonLanguagePopupHeading());
        }
    }

    protected override void AddCaptionsMenu(string menuGroup)
    {
        // Unlike audio and video, captions has no formatter-context check here, so this entry is
        // added every time.
        var command = Command.GetCommand<CaptionsContextMenuCommand>();
        var captionsMenu = AddItem(command, menuGroup, false);
        RibbonMenuContextPopup.AddSubCommands(captionsMenu, command.SubCommands);
    }
}
