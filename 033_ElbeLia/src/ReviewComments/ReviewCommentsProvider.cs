/*
 * Keeps three replayable streams of review comment state built from host messages: the linked
 * review item ids, the current slide id, and a dictionary of slides keyed by unique key. Each
 * BehaviorSubject is seeded from the current project at construction, then fed by a subscription
 * that reads the value from the project again whenever a relevant message arrives. Message
 * payloads serve only for filtering. Subscribers get the latest value as soon as they subscribe.
 * Dispose releases the feeding subscriptions before the subjects.
 */
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI.SlideLayers;
using Zaldaren.Diagnostics;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Forms;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using SlideMessages = Zaldaren.Design.Slides.Messages;
using SceneMessages = Zaldaren.Design.Scenes.Messages;
using Zaldaren.Windows.Forms.Commands;
using static Zaldaren.Windows.Forms.Commands.UICommandMessages;

namespace ElbeLia.ReviewComments
{
    public sealed class ReviewCommentsProvider : IReviewCommentsProvider, IDisposable
    {
        private readonly IDisposable linkedItemsSubscription;
        private readonly IDisposable slideIdSubscription;
        private readonly IDisposable slideNameDictionarySubscription;
        private readonly BehaviorSubject<IReadOnlyCollection<string>> linkedItemsSubject;
        private readonly BehaviorSubject<string> slideIdSubject;
        private readonly BehaviorSubject<Dictionary<string, SlideInfo>> slideNameDictionarySubject;
        /// <summary>
        /// Emits only when emptiness changes: [] gives false, adding "a" gives true, and then
        /// adding "b" emits nothing.
        /// </summary>
        public IObservable<bool> HasReviewItemObservable =>
            linkedItemsSubject
                .Select(ids => ids.Any())
                .DistinctUntilChanged();

        /// <summary>
        /// Exposed without DistinctUntilChanged, so every linked items message or project change
        /// emits again, even when the collection is identical.
        /// </summary>
        public IObservable<IReadOnlyCollection<string>> LinkedItemsObservable => linkedItemsSubject;

        public IObservable<string> SlideIdObservable => slideIdSubject.DistinctUntilChanged();

        /// <summary>
        /// Dictionary compares by reference, and each rebuild allocates a new dictionary, so every
        /// rebuild passes; only a repeated push of the same instance is dropped.
        /// </summary>
        public IObservable<Dictionary<string, SlideInfo>> SlideNamesObservable =>
            slideNameDictionarySubject.DistinctUntilChanged();

        public ReviewCommentsProvider(IMessageDispatcher messageDispatcher, IProjectProvider projectProvider, IMainForm mainForm)
        {
            // All arguments are checked before any subscription is made, so a failed construction
            // leaves nothing subscribed.
            if (projectProvider is null) throw new ArgumentNullException(nameof(projectProvider));
            if (mainForm is null) throw new ArgumentNullException(nameof(mainForm));
            if (messageDispatcher is null) throw new ArgumentNullException(nameof(messageDispatcher));

            // Mapping each message type to Unit gives the different streams one element type, so
            // Merge can combine them.
            var mapToUnit = new Func<object, Unit>(_ => Unit.Default);

            // Only events flagged as a current project change pass here; other EventChanged codes
            // are ignored by this stream.
            var eventChanged = messageDispatcher.GetObservable<EventChanged>()
                .Where(message => ((ProjectEvent)message.EventCode).HasFlag(ProjectEvent.CurrentProjectChanged))
                .Select(mapToUnit);
            var added = messageDispatcher.GetObservable<SlideMessages.Added>()
                .Select(mapToUnit);
            var moved = messageDispatcher.GetObservable<SlideMessages.Moved>()
                .Select(mapToUnit);
            var removed = messageDispatcher.GetObservable<SlideMessages.Removed>()
                .Select(mapToUnit);
            // Renames on slide layers of other types do not trigger a rebuild.
            var nameChanged = messageDispatcher.GetObservable<SlideBase.Messages.NameChanged>()
                .Where(nameChanged => SlideLayerHelper.GetType(nameChanged.SlideBase) == SlideLayerType.SlideBaseLayer)
                .Select(mapToUnit);
            var sceneMoved = messageDispatcher.GetObservable<SceneMessages.Moved>()
                .Select(mapToUnit);
            var sceneRemoved = messageDispatcher.GetObservable<SceneMessages.Removed>()
                .Select(mapToUnit);

            // Seeded synchronously, so a subscriber sees a slide dictionary before any message
            // arrives.
            slideNameDictionarySubject = new BehaviorSubject<Dictionary<string, SlideInfo>>(GetSlideNameDictionary(projectProvider));
            // new TimeSpan(5000) is 5000 ticks, which is 0.5 ms of quiet; messages that arrive
            // closer together than that produce one rebuild, made after the last of them. Throttle
            // without a scheduler runs the rebuild on the Rx default scheduler, not on the thread
            // that dispatched the message.
            slideNameDictionarySubscription = nameChanged
                .Merge(added)
                .Merge(moved)
                .Merge(removed)
                .Merge(eventChanged)
                .Merge(sceneMoved)
                .Merge(sceneRemoved)
                .Throttle(new TimeSpan(5000))
                .Select(_ => GetSlideNameDictionary(projectProvider))
                .Subscribe(slideNameDictionarySubject);

            // Linked items are read again on their own change message and on a project switch,
            // which can replace every linked id at once.
            var projectMetadata = messageDispatcher.GetObservable<Zaldaren.Design.Project.Messages.LinkedReviewItemsChanged>()
                .Select(mapToUnit)
                .Merge(eventChanged);

            // A null project gives an empty array instead of null, so the Any call in
            // HasReviewItemObservable never receives null.
            linkedItemsSubject = new BehaviorSubject<IReadOnlyCollection<string>>(((IProjectMetadata)projectProvider.Project)?.LinkedReviewItems ?? Array.Empty<string>());
            linkedItemsSubscription = projectMetadata
                .Select(_ => ((IProjectMetadata)projectProvider.Project)?.LinkedReviewItems ?? Array.Empty<string>())
                .Subscribe(linkedItemsSubject);

            // Seeded from the current view: "Storyboard", the current slide's key, or null when
            // there is no current slide.
            slideIdSubject = new BehaviorSubject<string>(CheckStoryboardView(mainForm, projectProvider));
            // Subscribes to EventChanged separately from the eventChanged stream above, because it
            // filters on the current slide flag and the view instead of the project flag.
            slideIdSubscription = messageDispatcher.GetObservable<EventChanged>()
                .Where(eventChanged => EventChangedAndCurrentViewFilter(eventChanged, mainForm))
                .Select(eventChanged => MapEventChangedAndCurrentViewToSlideId(eventChanged, mainForm, projectProvider))
                .Subscribe(slideIdSubject);
        }

        /// <summary>
        /// Slide events pass in the storyboard, slide or form view; review-item events pass
        /// only in the slide or form view.
        /// </summary>
        public static bool EventChangedAndCurrentViewFilter(EventChanged eventChanged, IMainForm mainForm)
        {
            // Example: a CurrentSlideChanged event in the Storyboard view passes through
            // slideEvent alone; in any view outside the three listed it is dropped.
            bool slideEvent = ((ProjectEvent)eventChanged.EventCode).HasFlag(ProjectEvent.CurrentSlideChanged);
            if (slideEvent)
            {
                slideEvent = mainForm.CurrentView is
                    ElbeLia.Design.exView.Storyboard or
                    ElbeLia.Design.exView.Slide or
                    ElbeLia.Design.exView.FormView;
            }

            // This version raises no event of its own for the review item shown: the current slide's
        // change stands for it.
        bool reviewItemEvent = ((ProjectEvent)eventChanged.EventCode).HasFlag(ProjectEvent.CurrentSlideChanged);
            if (reviewItemEvent)
            {
                reviewItemEvent = mainForm.CurrentView is
                    ElbeLia.Design.exView.Slide or
                    ElbeLia.Design.exView.FormView;
            }

            return reviewItemEvent || slideEvent;
        }

        /// <summary>
        /// The subscription's filter admits only CurrentSlideChanged events, so its values come
        /// from CheckStoryboardView; the other branch returns the current slide's key directly.
        /// </summary>
        public static string MapEventChangedAndCurrentViewToSlideId(EventChanged eventChanged, IMainForm mainForm, IProjectProvider projectProvider)
        {
            return ((ProjectEvent)eventChanged.EventCode).HasFlag(ProjectEvent.CurrentSlideChanged)
                ? CheckStoryboardView(mainForm, projectProvider)
                : ((ICollectionItem)projectProvider.CurrentSlide)?.UniqueKey;
        }

        /// <summary>
        /// While the Storyboard view is active, the string "Storyboard" replaces any slide key, and
        /// the page receives it through SetSlideId.
        /// </summary>
        public static string CheckStoryboardView(IMainForm mainForm, IProjectProvider projectProvider)
        {
            return mainForm.CurrentView == ElbeLia.Design.exView.Storyboard
                ? "Storyboard"
                : ((ICollectionItem)projectProvider.CurrentSlide)?.UniqueKey;
        }

        /// <summary>
        /// Returns null when the provider, the project or the scenes are null, because the
        /// null-conditional chain skips ToDictionary; subscribers then receive that null as a
        /// value.
        /// </summary>
        private static Dictionary<string, SlideInfo> GetSlideNameDictionary(IProjectProvider projectProvider)
        {
            try
            {
                return projectProvider
                    ?.Project
                    ?.Scenes
                    ?.SelectMany(scene => scene.Slides)
                    .ToDictionary(
                          slide => ((ICollectionItem)slide).UniqueKey,
                          slide => new SlideInfo
                          {
                              name = slide.ToString(),
                              sceneIndex = slide.SlideNumber,
                          });
            }
            catch (ArgumentException ae) // When the key already exists.
            {
                // Two slides with the same UniqueKey make ToDictionary throw. A null key throws
                // ArgumentNullException, which derives from ArgumentException and is caught here
                // too. In both cases subscribers get an empty dictionary rather than a partial
                // one.
                Loggers.ReviewComments.LogError(ae, "Key already exists in Slide Name Dictionary");
                return new Dictionary<string, SlideInfo>();
            }
        }
        /// <summary>
        /// Subscriptions are disposed first so that no message can push into a subject that is
        /// already disposed, which would throw ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            linkedItemsSubscription?.Dispose();
            linkedItemsSubject?.Dispose();
            slideIdSubscription.Dispose();
            slideIdSubject.Dispose();
            slideNameDictionarySubscription.Dispose();
            slideNameDictionarySubject.Dispose();
        }
    }
}
