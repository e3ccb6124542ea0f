/*
 * Shows a localization satisfaction survey as a persistent toast after a publish and sends viewed
 * and skipped events to analytics. Pop builds the survey content from the publish targets and
 * arguments. It stops early when that content says not to show, and otherwise subscribes
 * OnSubmitted before popping the toast. A submission dismisses the survey toast and pops a timed
 * thank-you toast whose sign-up button opens a help link. Dismissing the survey without submitting
 * marks it skipped and tracks that event. Analytics failures are passed to the error reporter
 * instead of escaping.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Zaldaren.Design.Localization.View;
using Zaldaren.Design.Localization.ViewModel;
using Zaldaren.Design.Properties;
using Zaldaren.Model;
using Zaldaren.Toast;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Publishing;
using Serilog;

namespace Zaldaren.Design.Localization;

using Resources = Zaldaren.Design.Properties.Resources;
using TextBlock = System.Windows.Controls.TextBlock;
public sealed class LocalizationCsatSurveyToast: ILocalizationCsatSurveyToast
{
    private readonly IToasterService      toasterService;
    private readonly IEnvironmentSettings environmentSettings;
    private readonly Lazy<IStandardAnalytics> standardAnalytics;
    private readonly IErrorReporter           errorReporter;
    private readonly IInProductContent        inProductContent;

    public LocalizationCsatSurveyToast
    (
        IToasterService           toasterService,
        IEnvironmentSettings      environmentSettings,
        Lazy<IStandardAnalytics>  standardAnalytics,
        IErrorReporter            errorReporter,
        IInProductContent inProductContent
    )
    {
        this.toasterService      = toasterService;
        this.environmentSettings = environmentSettings;
        this.standardAnalytics   = standardAnalytics;
        this.errorReporter       = errorReporter;
        this.inProductContent    = inProductContent;
    }

    public void Pop(IPublishTargets targets, PublishArgs args)
    {
        LocalizationCsatSurveyContent surveyContent = new (targets, args);

        if (!surveyContent.ShouldShow)
        {
            return;
        }

        // Subscribing here means a submission made in the shown content reaches OnSubmitted, which
        // swaps the survey for the thank-you toast.
        surveyContent.SurveySubmitted += OnSubmitted;

        toasterService.PopPersistent
        (
            Resources.LocalizationCsatRatingHeader,
            Resources.LocalizationCsatSubmitFeedback,
            authoredStyle: null,
            content: surveyContent,
            onDismissed: () => OnSurveyDismissed(surveyContent)
        );

        // The viewed event is tracked only when in-app notifications are enabled; the skipped
        // event in OnSurveyDismissed has no such check.
        if (environmentSettings.InAppNotificationsEnabled)
        {
            SendSurveyAnalytics("Localization Csat Survey Viewed");
        }
    }

    private void OnSurveyDismissed(LocalizationCsatSurveyContent content)
    {
        LocalizationCsatSurveyViewModel? viewModel = content.ViewModel;

        // Without a view model, or once the survey was submitted, a dismissal is not a skip, so
        // nothing is recorded.
        if (viewModel is null or {SurveySubmitted: true})
        {
            return;
        }

        viewModel.SkipSurveyIfNotSubmitted();
        SendSurveyAnalytics("Localization Csat Survey Skipped");
    }

    private void SendSurveyAnalytics(string eventName)
    {
        var analytics = standardAnalytics.Value;
        try
        {
            // With no current project both ids become empty strings; any exception here, including
            // a failed cast, goes to the catch below.
            string projectId = ((IIdentifiable?) (object) ProjectProvider.Current)?.Guid.ToString() ?? string.Empty;
            string localizationProjectId = ProjectProvider.Current?.LocalizationProjectId ?? string.Empty;

            analytics.Track(eventName, new Dictionary<string, object>
            {
                ["project_id"] = projectId,
                ["localization_project_id"] = localizationProjectId
            });
        }
        catch (Exception e)
        {
            // Forget discards the reporting task, so the caller does not wait on it.
            errorReporter.SendSilentlyAsync(e).Forget();
        }
    }

    private void PopSurveyComplete()
    {
        var textBlock = new TextBlock
        {
            Text = Resources.LocalizationCsatJoinResearchProgram,
            TextWrapping = TextWrapping.Wrap
        };

        // The thank-you toast uses duration 5000 and a sign-up button handled by OnSignUp.
        toasterService.PopContentToast
        (
            ToastType.Success,
            Resources.LocalizationCsatThankYou,
            duration: 5000,
            buttonLabel: Resources.LocalizationCsatSignUp,
            buttonAction: OnSignUp,
            content: textBlock
        );
    }

    private void OnSignUp()
    {
        inProductContent.OpenHelpLink(InProductContentId.LocalizationResearchProgramSignUp);
        toasterService.Dismiss();
    }

    private void OnSubmitted(object? sender, EventArgs args)
    {
        // Acts only while the popped persistent toast is a ContentToast; otherwise nothing is
        // dismissed and no thank-you toast appears.
        if (toasterService.PoppedPersistentToast is not ContentToast)
        {
            return;
        }

        toasterService.Dismiss();
        PopSurveyComplete();
    }
}
