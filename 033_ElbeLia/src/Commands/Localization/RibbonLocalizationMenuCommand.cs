/*
 * Builds the localization entry of the ribbon application menu as a right-to-left strip holding an
 * actions menu, a languages menu, a separator and a help menu. The constructor assembles the
 * action items. The strip is attached to the main menu item, and its subscriptions are created,
 * only on the first OnUpdate that finds the feature available, the ribbon menu present and a
 * LanguagesMenuModel resolvable. After that, each language list pushed by the model refreshes the
 * validation item and RibbonLanguagesMenu on the main form's thread. Glossary-change messages
 * refresh only the details tooltip, using the latest language list. Each time the strip pops up,
 * pending changes are requested, translation updates are checked and the credit warning is
 * refreshed asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Localization;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Translation;
using Zaldaren.Ribbon.Items.Containers.Strips;
using System.Reactive;
using System.Reactive.Subjects;
using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms;
using Autofac;
using Microsoft.VisualStudio.Threading;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using ElbeLia.Localization;
using static Zaldaren.Globalization.Translation.Messages;

namespace ElbeLia.Commands.Localization
{
    public sealed class RibbonLocalizationMenuCommand : BaseCommand
    {
        /// <summary>
        /// The order of the Items.Add calls is the order of the entries: the update item in its own
        /// group, then the translate item, the XLIFF/Word submenu, language validation and the
        /// error list in the translate group. The strip gets its four children here but is attached
        /// to the ribbon only in OnUpdate.
        /// </summary>
        internal RibbonLocalizationMenuCommand() : base()
        {
            Image = StockResources.GetSharedImage(StockImages.Globe);

            Events = ProjectEvent.HistoryChanged;

            // Kept in a field because RefreshNovaCreditWarning later changes its displayed credit
            // state.
            updateTranslationMenuItem = new RibbonUpdateTranslationMenuItem(UpdateGroupName);
            actionsMenu.Items.Add(updateTranslationMenuItem);

            actionsMenu.Items.Add(new RibbonTranslateLocalizationMenuItem(GetCommand<RibbonTranslateCourseCommand>(),
                TranslateGroupName));
            BuildXliffWordSubMenu();
            // Kept in a field so the language subscription can call Update on it with each new
            // language list.
            languageValidationMenuItem = new() { GroupName = TranslateGroupName };
            actionsMenu.Items.Add(languageValidationMenuItem);
            actionsMenu.Items.Add(new RibbonLocalizationMenuItem(GetCommand<RibbonErrorListCommand>(),
                                    TranslateGroupName));

            localizationStripLayout.Items.Add(actionsMenu);
            localizationStripLayout.Items.Add(languagesMenu);
            localizationStripLayout.Items.Add(helpMenuSeparator);
            localizationStripLayout.Items.Add(helpMenu);
        }



        public override string Text => Resources.Localization;
        public override string ToolTipTitle => string.Empty;



        /// <summary>
        /// Both subscriptions stay null until initialization completes and are set back to null in
        /// Dispose, hence the null-conditional disposal.
        /// </summary>
        private IDisposable menuLanguagesSubscription;
        private IDisposable glossaryChangedSubscription;
        private const string TranslateGroupName = "translate";
        private const string UpdateGroupName = "update";
        private readonly RibbonLanguageValidationMenuItem languageValidationMenuItem;
        private readonly RibbonUpdateTranslationMenuItem updateTranslationMenuItem;
        /// <summary>
        /// Set only after the model resolves, so calls that return early leave it false and a later
        /// OnUpdate retries; once true, setup never runs again.
        /// </summary>
        private bool isInitialized;

        private readonly RibbonStripLayout localizationStripLayout = new()
        { LayoutDirection = Zaldaren.Ribbon.LayoutDirection.RightToLeft };
        private readonly Zaldaren.Ribbon.Items.Menuing.Menu actionsMenu = new() { DrawMargin = false };
        private readonly RibbonLocalizationHelpMenu helpMenu = new() { DrawMargin = false };
        private readonly RibbonMenuSeparator helpMenuSeparator = new(47, 1);
        private readonly RibbonLanguagesMenu languagesMenu = new()
        { ItemJustification = ItemJustification.EqualSpaces };


        protected override void OnUpdate()
        {
            // Visibility and enablement follow the feature flag on every call, including calls
            // after initialization.
            var visible = Zaldaren.Configuration.FeatureExtensions.IsAvailable(Features.Localization);
            Visible = visible;
            Enabled = visible;

            if (!visible || isInitialized) return;

            // The ribbon's application menu may not exist yet; returning before isInitialized is
            // set lets a later update try again.
            if (MainForm?.Ribbon?.ApplicationMenu?.Items is null) return;


            var languagesMenuModel = Zaldaren.Configuration.ContainerFactoryBase
                .Container.Resolve<LanguagesMenuModel>();


            if (languagesMenuModel is null) return;

            isInitialized = true;

            // The pattern match succeeds only when this command's main menu item exists and has no
            // children yet. If it is missing or already filled, no strip or popup handler is
            // added, but the subscriptions below are still created.
            if (MainForm.Ribbon.ApplicationMenu.Items.OfType<RibbonMainMenuItem>().FirstOrDefault(item =>
                    item.Command is RibbonLocalizationMenuCommand) is { Items.Count: 0 } localizationMainMenuItem)
            {

                localizationMainMenuItem.Items.Add(localizationStripLayout);
                var joinableTaskFactory = Zaldaren.Configuration.ContainerFactoryBase
                    .Container.Resolve<JoinableTaskFactory>();
                // Runs on every popup, so update checks and the credit state are refreshed each
                // time the menu opens, not once.
                localizationStripLayout.GetPopupWidget().BeforePopup += (_, _) =>
                {
                    Messages.Dispatch(new PendingChangesRequested());
                    var updateTranslationsCommand = GetCommand<RibbonUpdateTranslationsMenuCommand>();
                    updateTranslationsCommand.CheckForUpdates();
                    RefreshNovaCreditWarning(updateTranslationsCommand, joinableTaskFactory);
                };

            }

            // ObserveOn(MainForm) marshals each language list onto the form's thread before
            // widgets are touched. With no project, the languages menu is hidden because the
            // null-coalescing fallback is false.
            menuLanguagesSubscription = languagesMenuModel.MenuLanguagesObservable
                .ObserveOn(MainForm).Subscribe(languages =>
                {
                    languageValidationMenuItem.Update(Project,languages,languagesMenuModel.ImportAllUpdates);
                    languagesMenu.Update(languages,Project?.GlossaryMeta);
                    languagesMenu.Visible = Project?.IsMultiLanguageProject ?? false;
                });

            // WithLatestFrom pairs each glossary message with the most recent language list;
            // messages arriving before the model's first emission are dropped. Item1 is the
            // message and Item2 the languages.
            glossaryChangedSubscription = Messages.Observe<GlossaryMetaChanged>()
                .WithLatestFrom(languagesMenuModel.MenuLanguagesObservable)
                .ObserveOn(MainForm).Subscribe(tuple => languagesMenu.UpdateDetailsTooltip(tuple.Item2,
                    tuple.Item1.GlossaryMeta));
            helpMenu.InitializeMenu();
        }

        /// <summary>
        /// Get credit information about using the NOVA AI translation service with these Languages and show a warning if necessary.
        /// </summary>
        /// <param name="updateTranslationsCommand">Command with information about the sync</param>
        /// <param name="joinableTaskFactory">To make sure we resume on the main thread</param>
        private void RefreshNovaCreditWarning(RibbonUpdateTranslationsMenuCommand updateTranslationsCommand,
            JoinableTaskFactory joinableTaskFactory)
        {
            // Resets to None before the asynchronous query, so a state from an earlier popup is
            // not shown while the new one is fetched.
            updateTranslationMenuItem.ShowNovaCreditState(UpdateTranslationsNovaCreditState.None);
            joinableTaskFactory.RunAsync(async () =>
            {
                // ConfigureAwait(false) lets the query continue off the UI thread;
                // SwitchToMainThreadAsync brings execution back before the menu item is updated.
                // The task is not awaited, so the popup handler returns at once.
                var novaCreditState = await updateTranslationsCommand.GetNovaCreditStateAsync().ConfigureAwait(false);
                await joinableTaskFactory.SwitchToMainThreadAsync();
                updateTranslationMenuItem.ShowNovaCreditState(novaCreditState);
            }).Task.Forget();
        }

        /// <summary>Executes the command.</summary>
        protected override void OnExecute(params object[] values)
        {
        }

        /// <summary>
        /// Disposes both subscriptions before the base class and nulls them, so a second Dispose
        /// does nothing to them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            menuLanguagesSubscription?.Dispose();
            menuLanguagesSubscription = null;
            glossaryChangedSubscription?.Dispose();
            glossaryChangedSubscription = null;
            base.Dispose(disposing);
        }

        /// <summary>
        /// Adds one translate-group item whose nested menu holds four commands: export to XLIFF, to
        /// Word, to Open XML Word, and import. Being called from the constructor after the
        /// translate item fixes its position in the actions menu.
        /// </summary>
        private void BuildXliffWordSubMenu()
        {
            var menuItem = new RibbonLocalizationMenuItem(GetCommand<TranslationXliffWordCommand>(), TranslateGroupName);
            var menu = new RibbonMenu();
            menu.Items.Add(new RibbonMenuItem(GetCommand<RibbonExportToXliffTranslationMenuCommand>()));
            menu.Items.Add(new RibbonMenuItem(GetCommand<RibbonExportToWordTranslationMenuCommand>()));
            menu.Items.Add(new RibbonMenuItem(GetCommand<RibbonExportToOpenXmlWordTranslationMenuCommand>()));
            menu.Items.Add(new RibbonMenuItem(GetCommand<RibbonImportTranslationMenuCommand>()));
            menuItem.Items.Add(menu);
            actionsMenu.Items.Add(menuItem);

        }

    }


    /// <summary>
    /// Strip listing project languages in sections: source, translations with a glossary details
    /// label, published to review, in review and review complete. The labels and menus are fixed;
    /// Update only rebuilds the language entries inside them.
    /// </summary>
    internal class RibbonLanguagesMenu : RibbonStripLayout
    {
        public RibbonLanguagesMenu() : base()
        {
            Items.Add(projectLanguagesSeparator);
            Items.Add(sourceLanguageLabel);
            Items.Add(sourceLanguagesMenu);
            // Matches exact culture names. For example, "fr-FR" gives 155, while "es-ES" or
            // "de-AT" fall to the default 160 because only "es" and "de-DE" are listed.
            var padding = System.Globalization.CultureInfo.CurrentUICulture.Name switch
            {
                "de-DE" => 100,
                "es" => 130,
                "fr-FR" => 155,
                _ => 160
            };

            // The with expression replaces only the Left edge and keeps the other edges from the
            // field initializer.
            translationDetailsLabel.Padding = translationDetailsLabel.Padding with { Left = padding };
            // Wraps the translations heading and the details label in a horizontal sub-strip so
            // they share one row.
            Items.Add(new StripLayout(
                new Zaldaren.Ribbon.Items.WidgetBase[] { translationsLanguagesLabel, translationDetailsLabel },
                Zaldaren.Ribbon.LayoutDirection.Horizontal)
            { ItemJustification = ItemJustification.EqualSpaces });

            Items.Add(translationLanguagesMenu);
            Items.Add(publishedToReviewLabel);
            Items.Add(publishedToReviewLanguagesMenu);
            Items.Add(inReviewLabel);
            Items.Add(inReviewLanguagesMenu);
            Items.Add(completedLabel);
            Items.Add(reviewCompleteLanguagesMenu);
        }

        /// <summary>
        /// The order matters: ToggleStatusLabelAndMenuVisibility reads item counts, so it must run
        /// after the menus are cleared and repopulated.
        /// </summary>
        public void Update(IList<IMenuLanguage> languages, GlossaryMeta? glossaryMeta)
        {
            ClearLanguagesMenus();
            PopulateLanguageMenus(languages);
            ToggleStatusLabelAndMenuVisibility();
            UpdateDetailsTooltip(languages, glossaryMeta);

        }

        /// <summary>
        /// Each review-status label and its menu are shown only when that menu has entries. The
        /// source label, source menu and translations label are not toggled here.
        /// </summary>
        private void ToggleStatusLabelAndMenuVisibility()
        {
            translationLanguagesMenu.Visible = translationLanguagesMenu.Items.Count > 0;

            publishedToReviewLabel.Visible = publishedToReviewLanguagesMenu.Items.Count > 0;
            publishedToReviewLanguagesMenu.Visible = publishedToReviewLanguagesMenu.Items.Count > 0;

            inReviewLabel.Visible = inReviewLanguagesMenu.Items.Count > 0;
            inReviewLanguagesMenu.Visible = inReviewLanguagesMenu.Items.Count > 0;

            completedLabel.Visible = reviewCompleteLanguagesMenu.Items.Count > 0;
            reviewCompleteLanguagesMenu.Visible = reviewCompleteLanguagesMenu.Items.Count > 0;
        }

        /// <summary>
        /// Routes each language by status and source flag. For example, a non-source "in_review"
        /// language goes to inReviewLanguagesMenu. A source language goes to sourceLanguagesMenu
        /// whatever its status. A non-source language with a null or unlisted status goes to
        /// translationLanguagesMenu.
        /// </summary>
        private void PopulateLanguageMenus(IList<IMenuLanguage> languages)
        {
            foreach (var language in languages)
            {
                var targetMenu = language.ReviewStatus switch
                {
                    "no_reviews" when !language.IsSource => publishedToReviewLanguagesMenu,
                    "in_review" when !language.IsSource => inReviewLanguagesMenu,
                    "complete" when !language.IsSource => reviewCompleteLanguagesMenu,
                    _ => language.IsSource ? sourceLanguagesMenu : translationLanguagesMenu
                };

                targetMenu.Items.Add(new RibbonLanguageMenuItem(language));
            }
        }

        /// <summary>
        /// Removes only RibbonLanguageMenuItem entries; ToList takes a snapshot so the collection
        /// is not modified while it is enumerated.
        /// </summary>
        private void ClearLanguagesMenus()
        {
            foreach (var languageMenuItem in sourceLanguagesMenu.Items.OfType<RibbonLanguageMenuItem>().ToList())
                sourceLanguagesMenu.Items.Remove(languageMenuItem);

            foreach (var languageMenuItem in translationLanguagesMenu.Items.OfType<RibbonLanguageMenuItem>().ToList())
                translationLanguagesMenu.Items.Remove(languageMenuItem);

            foreach (var languageMenuItem in publishedToReviewLanguagesMenu.Items.OfType<RibbonLanguageMenuItem>().ToList())
                publishedToReviewLanguagesMenu.Items.Remove(languageMenuItem);

            foreach (var languageMenuItem in inReviewLanguagesMenu.Items.OfType<RibbonLanguageMenuItem>().ToList())
                inReviewLanguagesMenu.Items.Remove(languageMenuItem);

            foreach (var languageMenuItem in reviewCompleteLanguagesMenu.Items.OfType<RibbonLanguageMenuItem>().ToList())
                reviewCompleteLanguagesMenu.Items.Remove(languageMenuItem);
        }

        /// <summary>
        /// Hides the details label when there is no glossary. Otherwise, it counts the non-source
        /// languages whose name appears in the glossary's target tags, compared case-insensitively,
        /// so "fr-fr" matches "fr-FR".
        /// </summary>
        public void UpdateDetailsTooltip(IList<IMenuLanguage> languages, GlossaryMeta? glossaryMeta)
        {
            if (glossaryMeta is null)
            {
                translationDetailsLabel.Visible = false;
                return;
            }
            var hasSourceLanguageInProject = languages.Select(lang => lang.Language.Name)
                .Any(name => LanguageCodeComparer.Equals(glossaryMeta.SourceLanguageTag, name, matchNeutralLanguage: true));

            var glossaryTargetLanguages = languages.Where(lang =>
                (!lang.IsSource && glossaryMeta.TargetLanguageTags.Contains(lang.Language.Name,
                StringComparer.InvariantCultureIgnoreCase)))
                .Select(lang => lang.DisplayName).ToList();
            // Example: four languages with a matching source and two glossary targets formats
            // GlossaryDetails with 2, 3 and the two display names joined by ", ". If the source
            // does not match or there are no targets, it formats GlossaryDetailsShort with 3.
            var tooltipText = hasSourceLanguageInProject && glossaryTargetLanguages != null && glossaryTargetLanguages.Count > 0
                ? string.Format(Zaldaren.Wpf.Properties.Resources.GlossaryDetails,
                    glossaryTargetLanguages.Count(), languages.Count - 1, string.Join(", ", glossaryTargetLanguages))
                : string.Format(Zaldaren.Wpf.Properties.Resources.GlossaryDetailsShort, (languages.Count - 1));
            translationDetailsLabel.ToolTip = new(tooltipText);

            translationDetailsLabel.Visible = true;
        }

        /// <summary>
        /// One menu per section; PopulateLanguageMenus chooses among these five, and
        /// ClearLanguagesMenus empties each of them.
        /// </summary>
        private readonly Zaldaren.Ribbon.Items.Menuing.Menu sourceLanguagesMenu = new() { DrawMargin = false };
        private readonly Zaldaren.Ribbon.Items.Menuing.Menu translationLanguagesMenu = new() { DrawMargin = false };
        private readonly Zaldaren.Ribbon.Items.Menuing.Menu publishedToReviewLanguagesMenu = new() { DrawMargin = false };
        private readonly Zaldaren.Ribbon.Items.Menuing.Menu inReviewLanguagesMenu = new() { DrawMargin = false };
        private readonly Zaldaren.Ribbon.Items.Menuing.Menu reviewCompleteLanguagesMenu = new() { DrawMargin = false };
        private readonly RibbonMenuSeparator projectLanguagesSeparator = new(47, 1);
        private readonly Zaldaren.Ribbon.Items.Label sourceLanguageLabel = new()
        { Text = BoldRibbonText(Zaldaren.Wpf.Properties.Resources.SourceLanguage), Padding = new WidgetEdges(7, 5, 0, 5) };
        private readonly Zaldaren.Ribbon.Items.Label translationsLanguagesLabel = new()
        { Text = BoldRibbonText(Zaldaren.Wpf.Properties.Resources.Translations), Padding = new WidgetEdges(7, 5, 0, 5) };
        /// <summary>
        /// Starts hidden and is shown only by UpdateDetailsTooltip once glossary metadata exists;
        /// its left padding is replaced in the constructor according to the UI culture.
        /// </summary>
        private readonly Zaldaren.Ribbon.Items.Label translationDetailsLabel = new()
        {
            Text = Zaldaren.Wpf.Properties.Resources.Details,
            Padding = new WidgetEdges(160, 5, 0, 5),
            Visible = false
        };
        private readonly Zaldaren.Ribbon.Items.Label publishedToReviewLabel = new() { Text = BoldRibbonText(Zaldaren.Wpf.Properties.Resources.PublishedToReview), Padding = new WidgetEdges(7, 5, 0, 5) };
        private readonly Zaldaren.Ribbon.Items.Label inReviewLabel = new() { Text = BoldRibbonText(Zaldaren.Wpf.Properties.Resources.InReview), Padding = new WidgetEdges(7, 5, 0, 5) };
        private readonly Zaldaren.Ribbon.Items.Label completedLabel = new() { Text = BoldRibbonText(Zaldaren.Wpf.Properties.Resources.ReviewComplete), Padding = new WidgetEdges(7, 5, 0, 5) };

        /// <summary>
        /// Wraps text in '#' characters, so "Translations" becomes "#Translations#"; used only for
        /// section headings.
        /// </summary>
        private static string BoldRibbonText(string text) => $"#{text}#";
    }
}
