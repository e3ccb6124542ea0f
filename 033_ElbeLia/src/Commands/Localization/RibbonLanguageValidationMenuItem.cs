/*
 * Keeps a ribbon menu item for language validation in step with the current project and its
 * languages. Update shows or hides the item and sets a badge from the summed pending changes. It
 * then rebuilds the submenu from the import, view and publish commands that LanguagesMenuModel
 * returns. Update can run repeatedly, because each call first removes the command items that the
 * previous call added.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Localization;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;

namespace ElbeLia.Commands.Localization;

internal class RibbonLanguageValidationMenuItem : RibbonLocalizationMenuItem
{
    private readonly RibbonMenu languageValidationSubMenu = new RibbonMenu();

    public RibbonLanguageValidationMenuItem()
    {
        this.Command = Zaldaren.Design.Commands.Command.GetCommand<RibbonLanguageValidationCommand>();
        this.Items.Add(this.languageValidationSubMenu);
    }

    public void Update(IProject project,
                       IList<IMenuLanguage> languages,
                       Action importAllUpdates)
    {

        // The item is hidden when project is null or is not multi-language, but the rest of the
        // update still runs.
        this.Visible = project?.IsMultiLanguageProject == true;

        bool hasChanges = languages.Any(lang => lang.HasPendingChanges);
        int pendingChangesCount = languages.Sum(language => language.PendingChangesCount);

        this.BadgeText = hasChanges 
            ? MenuLanguageExtensions.FormatBadgeText(pendingChangesCount) 
            : string.Empty;

        // ToList takes a snapshot, so removing items does not change the collection being
        // enumerated. Only RibbonMenuItem entries are removed, and any other item in the submenu
        // stays.
        foreach (RibbonMenuItem menuItemWidget in this.languageValidationSubMenu.Items.OfType<RibbonMenuItem>().ToList())
        {
            this.languageValidationSubMenu.Items.Remove(menuItemWidget);
        }

        // Sorting by IsSource descending puts source languages first. A source language with a
        // review URL wins, and any other language with one is the fallback. The result is null
        // when no language has a URL.
        IMenuLanguage sourceLanguage = languages
            .OrderByDescending(lang => lang.IsSource)
            .FirstOrDefault(lang => !string.IsNullOrEmpty(lang.ReviewUrl));


        IList<(ICommand Command, string GroupName)> viewOrPubCommands = LanguagesMenuModel.GetImportViewOrPublishCommands(
            false,
            languages.Sum(lang => lang.PendingChangesCount),
            sourceLanguage?.ReviewUrl,
            importAllUpdates,
            Zaldaren.Design.Commands.Command.GetCommand<PublishCommand>(),
            true);

        this.languageValidationSubMenu.Items.AddRange(viewOrPubCommands.Select(tuple => new RibbonMenuItem(tuple.Command, tuple.GroupName)).ToArray());
    }
}
