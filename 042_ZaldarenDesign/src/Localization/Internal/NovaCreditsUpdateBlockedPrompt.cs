using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Internal;
using Zaldaren.Design.Localization.Internal.UI;
using Zaldaren.Design.Localization.NovaCredits;
using Zaldaren.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Forms;
using System;
using System.Threading.Tasks;

namespace Zaldaren.Design.Localization.Internal;

/// <summary>
/// Shows the update-blocked dialog, choosing its admin or member and trial wording from the current
/// session.
/// </summary>
internal class NovaCreditsUpdateBlockedPrompt : INovaCreditsUpdateBlockedPrompt
{
    private readonly IObservable<ISession> sessionObservable;
    private readonly ILocalizationTestOverrideRegistry overrideRegistry;
    private readonly IStandardAnalytics standardAnalytics;

    public NovaCreditsUpdateBlockedPrompt(
        IObservable<ISession> sessionObservable,
        ILocalizationTestOverrideRegistry overrideRegistry,
        IStandardAnalytics standardAnalytics)
    {
        this.sessionObservable = sessionObservable;
        this.overrideRegistry = overrideRegistry;
        this.standardAnalytics = standardAnalytics;
    }

    public async Task ShowAsync(NovaCreditGateResult gateResult)
    {
        // ConfigureAwait(true) resumes on the captured context, because the dialog below is
        // parented to the main form's handle.
        var session = await sessionObservable.Take(1).ToTask().ConfigureAwait(true);
        // A non-null override wins even when it is false. A null session counts as not an admin.
        var isTeamAdmin = GetTeamAdminOverride()
                          ?? session is { IsTeamAdmin: true };

        // True only while the session is in the Trial state; a null session gives false.
        var trialEnded = session is { SubscriptionState: SubscriptionState.ActiveTrial };

        NovaCreditsUpdateBlockedDialog.ShowUpdateBlockedDialog(
            Windows.Forms.Forms.MainFormBase.Current.Handle,
            isTeamAdmin,
            trialEnded,
            gateResult,
            standardAnalytics);
    }

    /// <summary>
    /// Reads the local Localization Test Tools override for the Team member/admin cohort.
    /// Returns the overridden <see cref="ISession.IsTeamAdmin"/> value when the override feature is on and an
    /// override has been set; otherwise returns null so the caller falls back to the real session value.
    /// </summary>
    private bool? GetTeamAdminOverride()
    {
        // While the override feature is off, the registry is never read.
        if (!Features.LocalizationTestOrcaOverride.IsAvailable(false))
        {
            return null;
        }

        var record = overrideRegistry.Read();
        return record?.IsTeamAdmin;
    }
}
