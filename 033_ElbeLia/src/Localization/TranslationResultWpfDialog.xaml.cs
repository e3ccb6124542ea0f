/*
 * Shows a modal summary after a translation or translation-update run and then runs whatever
 * follow-up the user picked. The constructor stores counts and callbacks and folds retryable items
 * into the failure count. ShowDialog fills every label through UpdateText, shows the window, and
 * after it closes acts on the result field that the button handlers set. UpdateText picks one text
 * builder by priority: insufficient credits, the update flow (updateCount not null), full success,
 * full failure, partial success. The layout-issue label starts as "searching" and is filled in by
 * a background task, which closing the window cancels through the stored CancellationTokenSource.
 */
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Localization;
using Zaldaren.Media;
using Zaldaren.Model;
using ElbeLia.Commands;
using ElbeLia.Commands.Localization;
using ElbeLia.Properties;
using Zaldaren.Wpf;
using Zaldaren.Wpf.View;
using Zaldaren.Wpf.View.AttachedProperties;
using Microsoft.VisualStudio.Threading;
using Windows.Win32;
using System;
using System.ComponentModel;
using System.Windows;
using System.Threading;
using System.Media;
using StorylineStrings = ElbeLia.Properties.Resources;
using Colors = Zaldaren.Wpf.Colors;
using ButtonSkin = Zaldaren.Wpf.View.AttachedProperties.ButtonSkin;
using Command = Zaldaren.Design.Commands.Command;

namespace ElbeLia.Localization;

public partial class TranslationResultWpfDialog : DialogWindow
{
    enum TranslationResultsDialogResult { Close, ShowLanguages, ShowIssues, Retry }

    /// <summary>
    /// Counts as adjusted by the constructor, so retryable items are removed from successes and
    /// added to failures.
    /// </summary>
    readonly int textSuccessCount, textFailCount, textRetryCount;
    readonly bool mediaRunningInBackground;
    readonly int insufficientCreditsCount;
    readonly bool hasPossiblyBilledFailure;
    readonly bool isOutcomeKnown;
    /// <summary>
    /// Invoked once from UpdateText to start the background count of layout issues.
    /// </summary>
    readonly Func<JoinableTask<int>> issuesCount;
    readonly CancellationTokenSource issuesCountCancellationToken;
    /// <summary>
    /// Null selects the normal translation texts, while any value, including 0, selects the
    /// update-flow texts.
    /// </summary>
    readonly int? updateCount;
    readonly string? glossaryName;
    readonly int glossaryCount;
    readonly JoinableTaskFactory jtf;
    readonly Action noGlossariesAction;
    readonly Action retryAction;
    /// <summary>
    /// Set by a button handler before Close and read by ShowDialog after the modal call returns,
    /// and it stays Close if the window is dismissed another way.
    /// </summary>
    TranslationResultsDialogResult result;

    public TranslationResultWpfDialog(JoinableTaskFactory jtf, int textSuccessCount, int textFailCount,
        int textRetryCount, bool mediaRunningInBackground,
        int insufficientCreditsCount, bool hasPossiblyBilledFailure, bool isOutcomeKnown,
        Func<JoinableTask<int>> issuesCount, CancellationTokenSource issuesCountCancellationToken,
        int? updateCount, Action retryAction, Action noGlossariesAction,
        string? glossaryName = null, int glossaryCount = 0)
    {
        this.jtf = jtf;
        this.textSuccessCount = textSuccessCount;
        this.textFailCount = textFailCount;
        this.textRetryCount = textRetryCount;
        this.mediaRunningInBackground = mediaRunningInBackground;
        this.insufficientCreditsCount = insufficientCreditsCount;
        this.hasPossiblyBilledFailure = hasPossiblyBilledFailure;
        this.isOutcomeKnown = isOutcomeKnown;
        this.issuesCount = issuesCount;
        this.issuesCountCancellationToken = issuesCountCancellationToken;
        this.updateCount = updateCount;
        this.noGlossariesAction = noGlossariesAction;
        this.retryAction = retryAction;
        this.glossaryName = glossaryName;
        this.glossaryCount = glossaryCount;

        // Real failures suppress retries, so the retry button and retry-based wording only appear
        // when retryable items are the only failures.
        if (this.textFailCount > 0)
        {
            this.textRetryCount = 0;
        }

        // Subtract Retry Count from Success Count
        // Add Retry Count to Fail Count
        if (this.textRetryCount > 0)
        {
            // Example: 10 successes, 0 failures and 3 retries become 7 successes and 3 failures,
            // but 2 failures with 3 retries leave 10 and 2 because the retry count was zeroed
            // above.
            this.textSuccessCount -= this.textRetryCount;
            this.textFailCount += this.textRetryCount;
        }

        InitializeComponent();
    }

    public void ShowDialog(nint parentWindow)
    {
        SystemSounds.Asterisk.Play();
        UpdateText();

        ShowCenteredDialog(parentWindow);

        // Retry and Close need nothing here, since the retry action already runs in its click
        // handler.
        switch (result)
        {
            case TranslationResultsDialogResult.ShowLanguages:
                // This has to be done after dialog close since the Design's state needs to be updated before
                // changing the language. That way the localized content is cached before the event is fired.
                Command.GetCommand<RibbonManageLanguagesCommand>().Execute();
                break;
            case TranslationResultsDialogResult.ShowIssues:
                Command.GetCommand<RibbonErrorListCommand>().Execute(true);
                break;
        }
    }

    void UpdateTextForTranslationUpdates()
    {
        if (textFailCount > 0 && updateCount == 0 && isOutcomeKnown)
        {
            // All attempted translations failed and nothing was actually translated.
            SummaryLabel.Content = StorylineStrings.TranslationResultUpdateFailureSummary;
            SummaryLabel.Foreground = Colors.WarningText;
            DetailLabel.Text = AppendCreditsNote(
                StorylineStrings.TranslationResultUpdateFailureDetail,
                StorylineStrings.TranslationResultNoCreditsUsed);
        }
        else if (textFailCount > 0)
        {
            // The partial-update case sets only the summary and leaves the detail text as it was.
            SummaryLabel.Content = StorylineStrings.TranslationResultPartSuccessSummary;
            SummaryLabel.Foreground = Colors.WarningText;
        }
        else if (updateCount == 0)
        {
            // No failures and zero updated languages means the run changed nothing.
            SummaryLabel.Content = StorylineStrings.TranslationResultNoChangesSummary;
            SummaryLabel.Foreground = Colors.WarningText;
        }
        else
        {
            SummaryLabel.Content = StorylineStrings.TranslationResultSuccessSummary;
            DetailLabel.Text = BuildUpdateDetailText();
        }
    }

    /// <summary>
    /// Number of languages updated for the update-translations flow. Singular vs plural is driven by <see cref="updateCount"/>,
    /// not the primary language count.
    /// </summary>
    string BuildUpdateDetailText()
    {
        return string.Format(
            updateCount == 1 ? StorylineStrings.WpfTranslationResultSingularUpdateDetail : StorylineStrings.WpfTranslationResultPluralUpdateDetail,
            ProjectProvider.Current.Languages.PrimaryLanguage.GetNeutralLanguage().DisplayNativeName,
            updateCount);
    }

    string BuildSuccessDetailText()
    {
        return string.Format(
            textSuccessCount == 1 ? StorylineStrings.WpfTranslationResultSingularSuccessDetail : StorylineStrings.WpfTranslationResultPluralSuccessDetail,
            ProjectProvider.Current.Title,
            textSuccessCount);
    }

    string BuildInsufficientCreditsDetailText()
    {
        // The plural resource also takes the count, so 1 picks the singular wording and 0 or 2 or
        // more pick the plural.
        string text = string.Format(insufficientCreditsCount == 1
            ? StorylineStrings.TranslationResultInsufficientCreditsSingular
            : StorylineStrings.TranslationResultInsufficientCreditsPlural, insufficientCreditsCount);

        // The failure count already includes retries, so with 5 failures of which 2 lacked credits
        // a second line reports 3, and when every failure lacked credits no line is added.
        int otherFailures = textFailCount - insufficientCreditsCount;

        if (otherFailures > 0)
        {
            text += Environment.NewLine + string.Format(StorylineStrings.TranslationResultFailureCount, otherFailures);
        }

        return text;
    }

    void UpdateTextForSuccess()
    {
        SummaryLabel.Content = StorylineStrings.TranslationResultSuccessSummary;
        DetailLabel.Text = BuildSuccessDetailText();
    }

    void UpdateTextForFailure()
    {
        string title = ProjectProvider.Current.Title;

        // Here no item succeeded, so any retry count means every failure is retryable, and the
        // wording is softened to partial success.
        SummaryLabel.Content = textRetryCount > 0
            ? StorylineStrings.TranslationResultPartSuccessSummary
            : StorylineStrings.TranslationResultFailureSummary;
        SummaryLabel.Foreground = Colors.WarningText;

        string failureDetails = string.Format(StorylineStrings.TranslationResultFailureDetail, title);
        DetailLabel.Text = AppendCreditsNote(failureDetails, StorylineStrings.TranslationResultNoCreditsUsed);
    }

    void UpdateTextForInsufficientCredits()
    {
        SummaryLabel.Content = StorylineStrings.TranslationResultInsufficientCreditsSummary;
        SummaryLabel.Foreground = Colors.WarningText;
        // The pieces are joined in order: the top-up hint, an optional line about what did
        // succeed, then the credit shortfall; the first two end with a newline.
        DetailLabel.Text = BuildTopUpLine() + BuildCreditsContextLine() + BuildInsufficientCreditsDetailText();
    }

    string BuildCreditsContextLine()
    {
        // The update flow describes its progress by updated languages and ignores
        // textSuccessCount.
        if (updateCount.HasValue)
        {
            return updateCount > 0 ? BuildUpdateDetailText() + Environment.NewLine : string.Empty;
        }

        return textSuccessCount > 0 ? BuildSuccessDetailText() + Environment.NewLine : string.Empty;
    }

    static string BuildTopUpLine() => StorylineStrings.TranslationResultInsufficientCreditsTopUp + Environment.NewLine;

    void UpdateTextForPartialSuccess()
    {
        SummaryLabel.Content = StorylineStrings.TranslationResultPartSuccessSummary;
        SummaryLabel.Foreground = Colors.WarningText;
        string partialDetails = BuildSuccessDetailText() + " " + BuildFailureCountText();
        DetailLabel.Text = AppendCreditsNote(partialDetails, StorylineStrings.TranslationResultCreditsUsedOnlyForCompleted);
    }

    string BuildFailureCountText()
    {
        return string.Format(textFailCount == 1 ? StorylineStrings.TranslationResultFailureCountSingular : StorylineStrings.TranslationResultFailureCountPlural, textFailCount);
    }

    string AppendCreditsNote(string detailText, string creditsNote)
    {
        // The credits note is dropped when retries are pending, when a failure may have been
        // billed, or when the credit feature is unavailable.
        bool shouldAppendNote = textRetryCount == 0 && !hasPossiblyBilledFailure &&
                                Features.LocalizationConsumesNovaCredits.IsAvailable(false);
        return shouldAppendNote ? detailText + " " + creditsNote : detailText;
    }

    void UpdateText()
    {
        // Issue reporting only makes sense when some text was translated after the retry
        // adjustment.
        IssuesLabel.Visibility = textSuccessCount > 0 ? Visibility.Visible: Visibility.Collapsed;

        if (insufficientCreditsCount > 0)
        {
            // A credit shortfall takes priority over every other outcome, including the update
            // flow.
            UpdateTextForInsufficientCredits();
        }
        else if (updateCount != null)
        {
            UpdateTextForTranslationUpdates();
        }
        else if (textFailCount == 0)
        {
            UpdateTextForSuccess();
        }
        else if (textSuccessCount == 0)
        {
            UpdateTextForFailure();
        }
        else
        {
            UpdateTextForPartialSuccess();
        }

        UpdateUseAGlossaryTip();
        UpdateGlossaryDetails();

        // -1 is the sentinel for "still searching" until the background count arrives.
        UpdateIssuesLabel(-1);

        // With retries available, the View Languages button drops its primary skin.
        if (textRetryCount > 0)
        {
            RetryButton.Visibility = Visibility.Visible;
            ButtonSkin.SetUsePrimarySkin(ViewLanguagesBtn, false);
        }

        if (Features.LocalizationVideoTranslation.IsAvailable() && mediaRunningInBackground)
        {
            MediaTranslatingLabel.Text = StorylineStrings.TranslatingMediaProcessingInBackground;
            MediaTranslatingLabel.Visibility = Visibility.Visible;
        }

        // Intentionally not awaiting since we want this update to run in the background
        jtf.RunAsync(async () => {
            try
            {
                // The count is awaited off the UI thread, and the switch back to the main thread
                // is needed before touching the label.
                int issuesCountResult = await issuesCount().JoinAsync().ConfigureAwait(false);
                await jtf.SwitchToMainThreadAsync();
                UpdateIssuesLabel(issuesCountResult);
            }
            catch (OperationCanceledException)
            {
                // Swallow cancellation exception when user closes dialog while we're searching for issues
            }
        }).Task.Forget();
    }

    void UpdateUseAGlossaryTip()
    {
        // Check if glossary hasn't been used
        bool shouldShow = Features.LocalizationConsumesNovaCredits.IsAvailable(false) == false && string.IsNullOrWhiteSpace(glossaryName);
        UseAGlossaryTip.Visibility = shouldShow ? Visibility.Visible : Visibility.Collapsed;
        // Only the label text changes here, and the tip's visibility is still decided above.
        if (Features.LocalizationPlg.IsAvailable())
        {
            UploadGlossaryLabel.Text = StorylineStrings.PlgNoGlossariesMessage;
        }
    }

    void UpdateGlossaryDetails()
    {
        if (string.IsNullOrWhiteSpace(glossaryName))
        {
            GlossaryDetails.Visibility = Visibility.Collapsed;
            return;
        }

        string glossaryDetails;
        // Exactly one glossary uses the name-only wording, and any other count, including 0, uses
        // the plural wording with the count.
        if (glossaryCount == 1)
        {
            glossaryDetails = string.Format(StorylineStrings.MultipleGlossaryResultDetailsSingular, glossaryName);
        }
        else
        {
            glossaryDetails = string.Format(StorylineStrings.MultipleGlossaryResultDetailsPlural, glossaryName, glossaryCount);
        }

        GlossaryDetails.Text = glossaryDetails;
        GlossaryDetails.Visibility = Visibility.Visible;
    }

    void UpdateIssuesLabel(int issueCount)
    {
        // Example: -1 shows the searching text, 1 the singular text, and 0 or 2 or more the plural
        // text with the number.
        string label = issueCount switch
        {
             -1 => StorylineStrings.WpfLayoutIssuesSearching,
            1 => string.Format(StorylineStrings.WpfLayoutIssuesDetectedSingular, issueCount),
            _ => string.Format(StorylineStrings.WpfLayoutIssuesDetectedPlural, issueCount)
        };

        IssuesLabel.Text = label;
    }

    void IssuesLabel_OnAction(object sender, EventArgs e)
    {
        DialogResult = false;
        result = TranslationResultsDialogResult.ShowIssues;
        Close();
    }

    void RetryButton_OnClick(object sender, RoutedEventArgs e)
    {
        // Retry closes with a false DialogResult and only calls the retry callback after Close, so
        // it runs once the window is dismissed.
        DialogResult = false;
        result = TranslationResultsDialogResult.Retry;
        Close();
        retryAction();
    }

    void CloseButton_OnClick(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        result = TranslationResultsDialogResult.Close;
        Close();
    }

    void ViewLanguagesBtn_OnClick(object sender, RoutedEventArgs e)
    {
        // Only View Languages sets DialogResult to true, and the languages command itself runs in
        // ShowDialog after the window closes.
        DialogResult = true;
        result = TranslationResultsDialogResult.ShowLanguages;
        Close();
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        // Cancel searching for layout issues when the dialog is closed
        issuesCountCancellationToken.Cancel();

        base.OnClosing(e);
    }

    private void UploadGlossaryLabel_OnAction(object sender, EventArgs e)
    {
        // The callback is invoked directly, and the dialog stays open.
        noGlossariesAction();
    }
}
