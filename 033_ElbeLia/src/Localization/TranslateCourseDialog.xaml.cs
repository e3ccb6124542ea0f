/*
 * Code-behind for a WPF dialog that collects course translation settings and returns them to the
 * caller. The constructor builds the view model, binds it and starts two background waits, one for
 * the credit gate result and one for translatable media counts, each of which resumes on the main
 * thread to update the view model. ShowDialog logs a viewed event, shows the window and, if it is
 * accepted, turns the current selections into a CourseTranslationSettings. The footer shows either
 * the submit button or the add-credits button, depending on whether credits block translation.
 * Analytics events from one showing share a Guid, so they can be correlated.
 */
using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Localization.NovaCredits;
using static Zaldaren.Instances;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.Wpf.View;
using Autofac;
using Zaldaren.Windows.Forms;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Analytics;

namespace ElbeLia.Localization
{
    /// <summary>
    /// Interaction logic for TranslateCourseDialog.xaml
    /// </summary>
    internal partial class TranslateCourseDialog
    {
        /// <summary>
        /// Copied into a new dictionary for every analytics event, so the caller's dictionary is
        /// never modified; keys added per event overwrite matching base keys.
        /// </summary>
        private readonly IDictionary<string, object> baseEventData;
        private readonly Action noGlossariesAction;
        private readonly JoinableTask<NovaCreditGateResult> novaCreditGateTask;
        private readonly Func<JoinableTask<TranslatableMediaCounts>> translatableMediaTaskFunc;
        private readonly JoinableTaskFactory joinableTaskFactory;
        /// <summary>
        /// Ensures the gate result is applied only once: whichever runs first, the background
        /// continuation (which announces credit usage) or the submit click (which does not),
        /// decides the announce flag, and the later call returns early.
        /// </summary>
        private bool novaCreditGateApplied;
        /// <summary>
        /// Guid.Empty until ShowDialog assigns it, so any tracked change raised before the dialog
        /// is shown is reported with an empty id.
        /// </summary>
        private Guid DialogShownGuid;

        internal TranslateCourseDialogViewModel TranslateCourseDialogViewModel { get; }

        public TranslateCourseDialog(
            Zaldaren.Translation.ILanguages languages,
            Zaldaren.Translation.ITranslationLanguageMap languageMap,
            IProjectCaptionCountProvider captionCountProvider,
            int creditsRemaining,
            JoinableTask<NovaCreditGateResult> novaCreditGateTask,
            Func<JoinableTask<TranslatableMediaCounts>> translatableMediaTaskFunc,
            JoinableTaskFactory joinableTaskFactory,
            Zaldaren.Model.IStandardAnalytics standardAnalytics,
            Zaldaren.ThreeSixty.Model.ISession session,
            Zaldaren.Configuration.Internal.ILocalizationTestOverrideRegistry overrideRegistry,
            Zaldaren.IO.ISettingPersistence settingPersistence,
            IDictionary<string, object> baseEventData,
            IList<Zaldaren.ThreeSixty.Model.TranslationGlossary> glossaries,
            Zaldaren.Translation.GlossaryMeta existingGlossary,
            Action noGlossariesAction)
        {
            this.baseEventData = baseEventData;
            this.noGlossariesAction = noGlossariesAction;
            this.novaCreditGateTask = novaCreditGateTask;
            this.translatableMediaTaskFunc = translatableMediaTaskFunc;
            this.joinableTaskFactory = joinableTaskFactory;

            TranslateCourseDialogViewModel = new TranslateCourseDialogViewModel(
                languageMap,
                languages,
                captionCountProvider,
                glossaries,
                creditsRemaining,
                existingGlossary,
                standardAnalytics,
                session,
                overrideRegistry,
                settingPersistence);
            TranslateCourseDialogViewModel.TrackedPropertyChanged += TranslateCourseDialogViewModel_TrackedPropertyChanged;
            // DataContext is set before InitializeComponent, so the XAML bindings resolve against
            // the view model as soon as they are created.
            DataContext = TranslateCourseDialogViewModel;
            InitializeComponent();
            // Must come after InitializeComponent, because it sets properties on the named footer
            // buttons, which exist only after the XAML loads.
            UpdateFooterButtons();

            // If the source language cannot be translated, the selection is cleared so the user
            // must pick one; with zero or one language the selection is kept.
            if (!TranslateCourseDialogViewModel.IsSourceLanguageTranslatable && languages.Count > 1)
            {
                TranslateCourseDialogViewModel.ClearSourceSelection();
            }
            // IsVisible becomes true only when the button is actually displayed, so the
            // add-credits impression is tracked when the user can see it, not when its Visibility
            // property is set.
            AddNovaCreditsBtn.IsVisibleChanged += AddNovaCreditsBtn_OnIsVisibleChanged;
            ApplyNovaCreditGateResultWhenReady();
            ApplyTranslatableMediaResultWhenReady();
        }

        private void ApplyTranslatableMediaResultWhenReady()
        {
            // With no media function the counts are never set and keep whatever value the view
            // model starts with.
            if (translatableMediaTaskFunc == null)
                return;

            // Runs under the joinable task factory but is fire-and-forget, so the constructor does
            // not wait for the count.
            joinableTaskFactory.RunAsync(async () =>
            {
                // The function is called again on every invocation, so each call starts a new
                // count instead of reusing an earlier result.
                var translatableMedia = await translatableMediaTaskFunc();
                // The view model property feeds UI bindings, so it is assigned only after
                // switching back to the main thread.
                await joinableTaskFactory.SwitchToMainThreadAsync();
                TranslateCourseDialogViewModel.TranslatableMediaCounts = translatableMedia;
            }).Forget();
        }

        private void ApplyNovaCreditGateResultWhenReady()
        {
            joinableTaskFactory.RunAsync(async () =>
            {
                var result = await novaCreditGateTask;
                await joinableTaskFactory.SwitchToMainThreadAsync();
                ApplyNovaCreditGateResult(result, announceCreditsUsage: true);
            }).Forget();
        }

        private void ApplyNovaCreditGateResult(NovaCreditGateResult novaCreditGateResult, bool announceCreditsUsage)
        {
            if (novaCreditGateApplied)
            {
                return;
            }

            // Set before calling into the view model, so a second call that arrives while this one
            // is running still returns early.
            novaCreditGateApplied = true;
            TranslateCourseDialogViewModel.ApplyNovaCreditGateResult(novaCreditGateResult, announceCreditsUsage);
            // The gate result can change IsBlockedByNovaCredits, so the footer is recomputed.
            UpdateFooterButtons();
        }

        private void TranslateSubmitBtn_OnClick(object sender, RoutedEventArgs e)
        {
            // The wait cursor is shown only when Join will actually block.
            if (!novaCreditGateTask.IsCompleted)
            {
                Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            }

            try
            {
                // Join blocks the UI thread until the gate resolves, and JoinableTask lets
                // main-thread work that the task needs run during the wait; if the background path
                // already applied the result, this call does nothing.
                ApplyNovaCreditGateResult(novaCreditGateTask.Join(), announceCreditsUsage: false);
            }
            finally
            {
                // Resets the cursor even if Join throws.
                Mouse.OverrideCursor = null;
            }

            // When credits block translation, the window stays open, and the footer now offers the
            // add-credits button instead of submit.
            if (TranslateCourseDialogViewModel.IsBlockedByNovaCredits)
            {
                return;
            }

            // Setting DialogResult on a modal WPF window closes it.
            DialogResult = true;
        }

        private void AddNovaCreditsBtn_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (AddNovaCreditsBtn.IsVisible)
            {
                TranslateCourseDialogViewModel.TrackAddNovaCreditsShown();
            }
        }

        private void TranslateCourseDialogViewModel_TrackedPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The target codes are lowercased, null selections are sent as an empty array, and
            // null source or formality values are sent as null.
            var properties = new Dictionary<string, object>(baseEventData)
            {
                ["translation-one-click-menu-shown-id"] = DialogShownGuid,
                ["translation-one-click-settings-changed"] = e.PropertyName,
                ["translation-one-click-source-language"] = TranslateCourseDialogViewModel.SourceLanguageItemSelection?.Code,
                ["translation-one-click-target-languages"] = TranslateCourseDialogViewModel.TargetLanguageItemSelections?
                                                                .Select(item => item.Code?.ToLowerInvariant()).ToArray() ?? Array.Empty<string>(),
                ["translation-one-click-formality"] = TranslateCourseDialogViewModel.FormalityItemSelection?.Formality.ToString()
            };
            Analytics.Track("translation-menu-settings-changed", properties);
        }

        public CourseTranslationSettings ShowDialog(IntPtr parentWindow)
        {
            // Only a warning: the dialog is still shown even with no source languages.
            if (TranslateCourseDialogViewModel.SourceLanguages.Count == 0)
            {
                MessageBoxEx.ShowWarning(
                    ElbeLia.Properties.Resources.MissingSourceLanguage,
                    System.Windows.Forms.MessageBoxButtons.OK);
            }

            // A new id for each showing links this viewed event to every settings-changed event
            // that follows.
            DialogShownGuid = Guid.NewGuid();
            var properties = new Dictionary<string, object>(baseEventData)
            {
                ["translation-one-click-menu-shown-id"] = DialogShownGuid,
                ["translation-one-click-source-language"] = TranslateCourseDialogViewModel.SourceLanguageItemSelection?.Code,
            };
            Analytics.Track("translation-menu-viewed", properties);

            // Only an explicit true result produces settings; false or null falls through to
            // return null.
            if (ShowCenteredDialog(parentWindow) == true)
            {
                var vm = TranslateCourseDialogViewModel;
                // Both a source and a target selection are needed; otherwise the method returns
                // null even though the user accepted.
                if (vm?.SourceLanguageItemSelection != null && vm.TargetLanguageItemSelections != null)
                {
                    // Select is lazy, so the target list and the formality selection are read when
                    // Targets is enumerated, not here.
                    var targets = TranslateCourseDialogViewModel.TargetLanguageItemSelections.Select(item => new TranslationTargetInfo
                    {
                        Language = new Zaldaren.Translation.Language(item.Code),
                        Formality = item.SupportsFormality ? TranslateCourseDialogViewModel.FormalityItemSelection.Formality : Zaldaren.Translation.Formality.Default,
                    });

                    // Whether media is included comes from the feature flag, not from anything the
                    // user selected in the dialog.
                    var courseMediaEnabled = Features.LocalizationVideoTranslation.IsAvailable();

                    return new CourseTranslationSettings
                    {
                        Source = new Zaldaren.Translation.Language(TranslateCourseDialogViewModel.SourceLanguageItemSelection.Code),
                        Targets = targets,
                        IncludeMedia = courseMediaEnabled,
                        GlossaryMeta = TranslateCourseDialogViewModel.GlossarySelection is { } gl
                            ? new Zaldaren.Translation.GlossaryMeta(gl.GroupId, gl.Name, gl.SourceLanguageTag, gl.TargetLanguageTags)
                            : null,
                        GenerateAiCaptions = TranslateCourseDialogViewModel.AiCaptionsEnabled,
                    };
                }
            }

            return null;
        }

        private void UpdateFooterButtons()
        {
            var creditsBlocking = TranslateCourseDialogViewModel.IsBlockedByNovaCredits;
            // Exactly one of the two footer buttons is visible at any time.
            TranslateSubmitBtn.Visibility = creditsBlocking ? Visibility.Collapsed : Visibility.Visible;
            AddNovaCreditsBtn.Visibility = creditsBlocking ? Visibility.Visible : Visibility.Collapsed;
        }

        private void NoGlossaries_OnAction(object sender, EventArgs e)
        {
            noGlossariesAction.Invoke();
        }

        private void SearchableListBox_OnSearchTextChanged(object sender, RoutedEventArgs e)
        {
            // Events with other argument types carry no search text and are ignored.
            if (e is not SearchTextChangedEventArgs args)
                return;

            TranslateCourseDialogViewModel.TargetLanguageSearchTextUpdated(args.NewValue);
        }

        private void MediaLibraryButton_OnClick(object sender, RoutedEventArgs e)
        {
            ContainerFactoryBase.Container.Resolve<IAssetLibraryPresenter>().ShowDialog();
            // Once the library dialog returns, the translatable media is counted again, because it
            // may have changed there.
            ApplyTranslatableMediaResultWhenReady();
        }
    }
}
