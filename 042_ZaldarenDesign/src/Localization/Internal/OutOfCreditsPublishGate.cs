/*
 * Decides what happens when a localized publish runs out of credits, either halting or publishing
 * only the source language, by asking the user through one of two dialogs. ResolvePublishAsync
 * reads the current session, checks the Nova credit status, picks the team-admin or creator
 * dialog, reports the choice to analytics and maps it to a resolution. The body text of both
 * dialogs depends on whether Nova credits are still available.
 */
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Internal;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Design.Localization.Internal.UI;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model.NovaCredits;
using System;
using System.Threading.Tasks;

namespace Zaldaren.Design.Localization.Internal;

internal sealed class OutOfCreditsPublishGate : IOutOfCreditsPublishGate
{
    private readonly IObservable<ISession> sessionObservable;
    private readonly ICreditAllocationUrlBuilder creditAllocationUrlBuilder;
    private readonly ISuperAdminProvider superAdminProvider;
    private readonly INovaCreditStatusService novaCreditStatusService;
    private readonly ILocalizationTestOverrideRegistry overrideRegistry;
    private readonly IOutOfCreditsAnalyticsReporter analyticsReporter;

    public OutOfCreditsPublishGate(
        IObservable<ISession> sessionObservable,
        ICreditAllocationUrlBuilder creditAllocationUrlBuilder,
        ISuperAdminProvider superAdminProvider,
        INovaCreditStatusService novaCreditStatusService,
        ILocalizationTestOverrideRegistry overrideRegistry,
        IOutOfCreditsAnalyticsReporter analyticsReporter)
    {
        this.sessionObservable = sessionObservable;
        this.creditAllocationUrlBuilder = creditAllocationUrlBuilder;
        this.superAdminProvider = superAdminProvider;
        this.novaCreditStatusService = novaCreditStatusService;
        this.overrideRegistry = overrideRegistry;
        this.analyticsReporter = analyticsReporter;
    }

    public async Task<OutOfCreditsResolution> ResolvePublishAsync(PublishOperationContext context)
    {
        // Take(1) waits for the first session value and completes the sequence.
        // ConfigureAwait(true) keeps the rest of the method on the captured context, which is
        // where the dialogs are shown later.
        var currentSession = await sessionObservable.Take(1).ToTask().ConfigureAwait(true);
        var hasNovaCredits = await HasNovaCreditsAsync().ConfigureAwait(true);
        // When the test override is enabled and holds a value, it replaces the session's admin
        // flag. Otherwise a null session counts as not an admin.
        var isTeamAdmin = GetTeamAdminOverride() ?? (currentSession != null && currentSession.IsTeamAdmin);

        var choice = isTeamAdmin
            ? ShowTeamAdminDialog(hasNovaCredits)
            : await ShowCreatorDialogAsync(hasNovaCredits).ConfigureAwait(true);

        analyticsReporter.TrackDialogResolved(isTeamAdmin, choice, context);
        // Only publishing the source language lets the publish continue. Going to credit
        // allocation, emailing the admin and dismissing all halt it.
        return choice == OutOfCreditsChoice.PublishSourceLanguageOnly
            ? OutOfCreditsResolution.PublishSourceLanguageOnly
            : OutOfCreditsResolution.Halt;
    }

    /// <summary>
    /// Null means no override, either because the feature is off or because the registry has
    /// nothing stored.
    /// </summary>
    private bool? GetTeamAdminOverride() =>
        Configuration.Features.LocalizationTestOrcaOverride.IsAvailable(false)
            ? overrideRegistry.Read()?.IsTeamAdmin
            : null;

    private OutOfCreditsChoice ShowTeamAdminDialog(bool hasNovaCredits)
    {
        var orgCreditsBody = hasNovaCredits
            ? Zaldaren.Design.Properties.Resources.LocalizationOutOfCreditsWithNovaCreditsBody
            : Zaldaren.Design.Properties.Resources.LocalizationOutOfCreditsBody;

        return OutOfCreditsDialog.ShowOutOfCreditsDialog(
            Zaldaren.Windows.Forms.Forms.MainFormBase.Current.Handle,
            creditAllocationUrlBuilder.Build(),
            orgCreditsBody);
    }

    /// <summary>
    /// The super admin is fetched before the dialog is shown, so the creator dialog receives the
    /// admin's name, email and avatar.
    /// </summary>
    private async Task<OutOfCreditsChoice> ShowCreatorDialogAsync(bool hasNovaCredits)
    {
        var superAdmin = await superAdminProvider.GetSuperAdminAsync().ConfigureAwait(true);
        var creatorBody = hasNovaCredits
            ? Zaldaren.Design.Properties.Resources.LocalizationOutOfCreditsWithNovaCreditsCreatorBody
            : Zaldaren.Design.Properties.Resources.LocalizationOutOfCreditsCreatorBody;

        return OutOfCreditsCreatorDialog.ShowOutOfCreditsDialog(
            Zaldaren.Windows.Forms.Forms.MainFormBase.Current.Handle,
            superAdmin,
            creatorBody);
    }

    private async Task<bool> HasNovaCreditsAsync()
    {
        // Without this feature the credit service is never queried, and the texts without Nova
        // credits are used.
        if (!Configuration.Features.NewVisionLighthouse.IsAvailable(false))
            return false;

        var result = await novaCreditStatusService.RefreshAsync().ConfigureAwait(true);
        // Every status except Depleted and Inactive counts as having Nova credits.
        return result.Status is not (NovaCreditStatus.Depleted or NovaCreditStatus.Inactive);
    }
}
