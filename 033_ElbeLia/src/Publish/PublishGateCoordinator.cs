using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Tracking;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Translation;
using Zaldaren.Threading;
using Zaldaren.Wpf;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Publishing;
using Microsoft.VisualStudio.Threading;
using IProject = Zaldaren.Design.IProject;
using JoinableTaskFactory = Microsoft.VisualStudio.Threading.JoinableTaskFactory;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Publish;

/// <summary>
/// Coordinates publish-time gate checks: delegates to
/// <see cref="PublishTrackingOrchestrator"/> and routes the result
/// to the correct UI for the user to act on.
/// </summary>
public class PublishGateCoordinator(
    IProject project,
    PublishTrackingOrchestrator orchestrator,
    IOutOfCreditsPublishGate outOfCreditsPublishGate,
    JoinableTaskFactory joinableTaskFactory) {

    /// <summary>
    /// Called before the publish progress dialog is shown.
    /// Returns a decision indicating whether to proceed, run source-only, or cancel.
    /// </summary>
    public async Task<PublishGateDecision> BeforePublishAsync(
        IPublishTarget target,
        Guid publishInstanceId) {
        // Uses the invariant language name when the target is a TargetContext, and the target's
        // Name otherwise.
        string publishTargetName = (target as TargetContext)?.InvariantLanguageName ?? target.Name;
        // A null language list is reported as empty.
        IReadOnlyList<string> selectedLanguageNames = target.UI.Languages?.Select(c => c.Name).ToList() ?? [];
        string dedicatedTargetType = target.UI.LanguageOutputType.ToString();

        // Continuations stay on the captured context because the steps that follow show message
        // boxes and a wait dialog owned by the main form.
        PublishStartOutcome outcome = await orchestrator.NotifyPublishStartingAsync(
            project,
            publishTargetName,
            selectedLanguageNames,
            dedicatedTargetType,
            SubscriptionFeatures.Localization.BillingModel,
            SubscriptionFeatures.Localization.Status).ConfigureAwait(true);

        // Backfill recovery blocks behind a cancelable wait dialog, and its result replaces the
        // outcome that the switch below handles.
        if (outcome == PublishStartOutcome.BackfillSourceRequired) {
            const int recoveryTimeoutSeconds = 5;
            ThreadedWaitDialogProgressData progressData = new() {
                WaitMessage = Resources.PublishTrackingBackfillTitle,
                ProgressText = Resources.PublishTrackingBackfillMessage,
                IsCancelable = true
            };

            try {
                outcome = joinableTaskFactory.Run(
                    (progress, token) => orchestrator.RecoverBackfillSourceAsync(
                        progressData,
                        progress,
                        token),
                    MainFormBase.Current.Handle,
                    Resources.PublishTrackingBackfillTitle,
                    Resources.PublishTrackingBackfillMessage,
                    TimeSpan.FromSeconds(recoveryTimeoutSeconds));
            } catch (OperationCanceledException) {
                // Cancelling the wait dialog surfaces as OperationCanceledException and cancels
                // the publish.
                return PublishGateDecision.Cancel;
            }
        }

        // If recovery returns BackfillSourceRequired again, that value reaches the default case and
        // throws.
        switch (outcome) {
            case PublishStartOutcome.Proceed:
                return PublishGateDecision.Proceed;

            case PublishStartOutcome.OutOfCredits:
                // An id equal to the string form of Guid.Empty is sent as null, meaning no
                // localization project.
                string projectId = project.LocalizationProjectId == Guid.Empty.ToString()
                    ? null
                    : project.LocalizationProjectId;
                PublishOperationContext publishContext = new(project.Guid.ToString(), projectId, publishInstanceId);

                OutOfCreditsResolution resolution = await outOfCreditsPublishGate
                    .ResolvePublishAsync(publishContext)
                    .ConfigureAwait(true);

                // The source-only notice is sent before returning, so tracking records this
                // publish instance as source-only. Cancel sends nothing.
                if (resolution == OutOfCreditsResolution.PublishSourceLanguageOnly) {
                    // Notify that this publish instance is running as source-only.
                    await orchestrator
                        .NotifySourceOnlyPublishStartingAsync(
                            project,
                            publishTargetName,
                            dedicatedTargetType)
                        .ConfigureAwait(true);
                }

                // Only Halt and PublishSourceLanguageOnly are mapped. Any other resolution throws.
                PublishGateDecision decision = ToGateDecision(resolution);
                return decision;

            case PublishStartOutcome.GeneralError:
                // The error is shown here, and the caller only receives Cancel.
                MessageBoxEx.ShowError(
                    Resources.PublishTrackingGeneralErrorMessage,
                    System.Windows.Forms.MessageBoxButtons.OK);
                return PublishGateDecision.Cancel;

            case PublishStartOutcome.ConnectionError:
                MessageBoxEx.ShowError(
                    Resources.PublishFailedErrorMessage,
                    System.Windows.Forms.MessageBoxButtons.OK);
                return PublishGateDecision.Cancel;

            default:
                throw new ArgumentOutOfRangeException(nameof(outcome), outcome, null);
        }
    }

    /// <summary>
    /// Called after the publish pipeline has finished (success or failure).
    /// Forwards the result to the orchestrator.
    /// </summary>
    public Task AfterPublishAsync(PublishOutcome outcome) {
        return orchestrator.NotifyPublishCompletedAsync(outcome);
    }

    /// <summary>
    /// Maps the gate-resolution choice into the host-side decision enum so that
    /// the publish driver can react accordingly.
    /// </summary>
    private static PublishGateDecision ToGateDecision(OutOfCreditsResolution resolution) {
        return resolution switch {
            OutOfCreditsResolution.Halt => PublishGateDecision.Cancel,
            OutOfCreditsResolution.PublishSourceLanguageOnly => PublishGateDecision.PublishSourceLanguageOnly,
            _ => throw new ArgumentOutOfRangeException(nameof(resolution), resolution, null)
        };
    }
}
