/*
 * Settings window that shows the dialog model's tabs and coordinates saving, cancelling and an
 * optional restart. Save runs asynchronously, with isSaving blocking a second save while one is
 * running. A failed save focuses the first section that has errors instead of closing the window.
 * Closing is refused while a save is still running, and any close not preceded by a successful
 * save calls the model's Cancel. Other buttons run immediate actions: resetting don't-show-again
 * prompts and opening the spelling and autocorrect options.
 */
using Microsoft.VisualStudio.Threading;
using System.ComponentModel;
using Zaldaren;
using Zaldaren.Design;
using Zaldaren.UserSettings;
namespace ElbeLia.Internal;

using System.Linq;
using System.Windows.Controls;
using System.Windows.Media;
using Zaldaren.Wpf.View;
using Forms = global::System.Windows.Forms;

internal sealed partial class SettingsDialog : DialogWindow
{
    private readonly ISettingsDialog viewModel;

    private readonly JoinableTaskFactory jtf;

    private readonly IApplicationRestarter restarter;

    private readonly IFeatureRestartPrompt restartPrompt;

    /// <summary>
    /// Set once a save succeeds, so OnClosing does not call Cancel after the save.
    /// </summary>
    private bool savedSuccessfully;

    private bool isSaving;

    public SettingsDialog(
        ISettingsDialog viewModel,
        JoinableTaskFactory jtf,
        IApplicationRestarter restarter,
        IFeatureRestartPrompt restartPrompt)
    {
        this.viewModel = viewModel;
        this.jtf = jtf;
        this.restarter = restarter;
        this.restartPrompt = restartPrompt;
        this.DataContext = viewModel;

        this.InitializeComponent();
        this.Loaded += this.OnLoaded;
        this.Closing += this.OnClosing;
    }

    private void OnLoaded(object sender, System.Windows.RoutedEventArgs e)
    {
        this.viewModel.Show();

        // Focuses the first tab header once the window is loaded.
        var tab = this.SettingsTabs.FindChildren<TabItem>().FirstOrDefault();
        tab?.Focus();
    }

    private void Save_OnClick(object sender, System.Windows.RoutedEventArgs e)
    {
        if (this.isSaving)
        {
            return;
        }

        this.isSaving = true;
        this.jtf.RunAsync(async () =>
        {
            try
            {
                // Captured before SaveAsync runs, so the restart decision uses the sections' state
                // from before the save.
                var requiresRestart = this.viewModel.AnyRequiresRestart;
                var saved = await this.viewModel.SaveAsync().ConfigureAwait(true);
                // Returns to the UI thread before moving focus or closing the window.
                await this.jtf.SwitchToMainThreadAsync();

                if (!saved)
                {
                    this.FocusFirstInvalidCustomSection();
                    return;
                }

                this.savedSuccessfully = true;
                // The window is closed before the restart prompt is shown.
                this.RequestClose(true);
                if (requiresRestart && this.restartPrompt.PromptForRestart(null))
                {
                    this.restarter.SaveAndRestart();
                }
            }
            finally
            {
                // The finally block also returns to the main thread, so isSaving is only changed
                // there.
                await this.jtf.SwitchToMainThreadAsync();
                this.isSaving = false;
            }
        }).Forget();
    }

    private void Cancel_OnClick(object sender, System.Windows.RoutedEventArgs e)
    {
        this.RequestClose(false);
    }

    private void OnClosing(object? sender, CancelEventArgs e)
    {
        // Blocks closing while a save is in flight; after a successful save, the RequestClose made
        // inside the save is let through.
        if (this.isSaving && !this.savedSuccessfully)
        {
            e.Cancel = true;
            return;
        }

        // Every other close, whether from the Cancel button or the window frame, calls Cancel on
        // the model.
        if (!this.savedSuccessfully)
        {
            this.viewModel.Cancel();
        }
    }

    private void FocusFirstInvalidCustomSection()
    {
        // Only custom sections are searched; the null-conditional covers a model that has no
        // custom sections.
        var invalidSection = this.viewModel.CustomSections
            ?.FirstOrDefault(section => section.HasErrors);
        if (invalidSection is null)
        {
            return;
        }

        // Switches to the tab that holds the section and updates the layout, so its view is in the
        // visual tree before the search.
        this.viewModel.SelectedTab = this.viewModel.Tabs.FirstOrDefault(tab =>
            tab.CustomSections.Contains(invalidSection));
        this.UpdateLayout();

        FindErrorFocusTarget(this, invalidSection)?.FocusFirstError();
    }

    private void ResetPrompts_OnClick(object sender, System.Windows.RoutedEventArgs e)
    {
        Workspace.ResetDontShowAgainPrompts();
        Zaldaren.Windows.Forms.MessageBoxEx.Show(
            Zaldaren.Design.Properties.Resources.ResetPromptsMessage,
            Zaldaren.Design.Properties.Resources.PromptsReset,
            Forms.MessageBoxButtons.OK,
            Forms.MessageBoxIcon.Information);
    }

    private void SpellingOptions_OnClick(object sender, System.Windows.RoutedEventArgs e)
    {
        Zaldaren.Windows.Forms.ZaldarenApplication.SpellChecker.ShowOptions();
    }

    private void AutoCorrectOptions_OnClick(object sender, System.Windows.RoutedEventArgs e)
    {
        Zaldaren.Windows.Forms.ZaldarenApplication.SpellChecker.ShowAutoCorrectOptions();
    }

    /// <summary>
    /// Depth-first search of the visual tree for the view whose Section is this exact model
    /// instance, matched by reference; returns null when no view matches.
    /// </summary>
    private static ISettingsSectionErrorFocusTarget? FindErrorFocusTarget(
        System.Windows.DependencyObject parent,
        ISettingsSectionViewModel section)
    {
        var childCount = VisualTreeHelper.GetChildrenCount(parent);
        for (var index = 0; index < childCount; index++)
        {
            var child = VisualTreeHelper.GetChild(parent, index);
            if (child is ISettingsSectionErrorFocusTarget value && ReferenceEquals(value.Section, section))
            {
                return value;
            }

            var nested = FindErrorFocusTarget(child, section);
            if (nested is not null)
            {
                return nested;
            }
        }

        return null;
    }
}
