using System;
using System.Threading;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design;
using Zaldaren.Design.Publish.ThreeSixty.Model;
using Zaldaren.ThreeSixty.Model;
using System.Reactive.Linq;
using System.Reactive;
using Zaldaren.Design.Commands;
using static Zaldaren.Globalization.Translation.Messages;
using static Zaldaren.Windows.Forms.Commands.UICommandMessages;

namespace ElbeLia.Review;

/// <summary>
/// Requests the review stacks on a fixed schedule and whenever the project is saved,
/// the languages change, pending changes are requested, or review changes are applied,
/// as long as the current project is multi-language and publishing to review is enabled.
/// </summary>
public class ReviewStacksPollingManager : IDisposable
{
    private IDisposable getStacksSubscription;

    /// <summary>
    /// The subscription starts in the constructor, so refresh requests can arrive as soon as the
    /// instance exists. Disposing it is the only way to stop them.
    /// </summary>
    public ReviewStacksPollingManager(IReview review, IMessageDispatcher messageDispatcher,
        IServiceToggles serviceToggles)
    {
        IObservable<Unit> projectSavedDoneSync = messageDispatcher.GetObservable<EventChanged>()
            .Where(message => ((ProjectEvent)message.EventCode).HasFlag(ProjectEvent.HistoryChanged))
            .Select(_ => Unit.Default);
        IObservable<Unit> translationsToReviewSynced = messageDispatcher.GetObservable<LanguagesChanged>()
            .Select(_ => Unit.Default);
        IObservable<Unit> pendingChangesRequested = messageDispatcher.GetObservable<PendingChangesRequested>()
            .Select(_ => Unit.Default);
        IObservable<Unit> reviewUpdatesApplied = messageDispatcher.GetObservable<ChangesApplied>()
            .Select(_ => Unit.Default);

        // StartWith emits a first value at once and Generate then one every 180 seconds, so the first
        // fetch does not wait for the first interval. The merged message streams trigger extra
        // fetches between ticks.
        getStacksSubscription = Observable.Generate(Unit.Default, _ => true, _ => _, _ => _, _ => TimeSpan.FromSeconds(180))
            .StartWith(Unit.Default)
            .Merge(projectSavedDoneSync)
                .Merge(reviewUpdatesApplied)
                .Merge(pendingChangesRequested)
                .Merge(translationsToReviewSynced)
                .Where(_ => ProjectProvider.Current?.IsMultiLanguageProject == true
                        && serviceToggles.IsPublishToReviewEnabled)
                .Subscribe(_ => review.GetStacksAsync(
                    ProjectProvider.Current.LocalizationProjectId,
                    ProjectProvider.Current.LastAppliedChangeRequests,
                    CancellationToken.None));
    }

    public void Dispose()
    {
        // Setting the field to null makes a second Dispose call do nothing.
        this.getStacksSubscription?.Dispose();
        this.getStacksSubscription = null;
    }
}
