using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player.Toc.Model;
using static Zaldaren.Design.Publish.Player.Toc.Model.TableOfContents.Messages;
using static Zaldaren.Design.SlideBase.Messages;
using Zaldaren.Design.UI.PlayerProperties.PlayerPropertiesDialog.Messages;
using Zaldaren.Player;
using ElbeLia.Quiz;
using ElbeLia.Quizmaker.Project;
using ElbeLia.Slides;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace ElbeLia.SlideNumbers;

public sealed class SlideNumberProvider : UndoableObject, IDisposable
{
    private const string ReferenceSeparator = ".";

    private IDisposable? dispatcherSubscriptions;
    private IDictionary<IScene, ProjectSceneVariables>? scenes;
    private bool rebuilding;

    private readonly Dictionary<string, ISlideNumberingData> slideNumberingCache;
    private readonly Story story;

    public (int TotalSlides,
        int TotalSlidesIncludingExclusions,
        int TotalScenes,
        int TotalCompletableSlides,
        int TotalMenuEntries) ProjectTotals { get; private set; } = (0, 0, 0, 0, 0);

    public SlideNumberProvider(Story story)
    {
        this.story = story;
        slideNumberingCache = [];
        Initialize();
    }

    public void Initialize()
    {
        // Despite its name, this is true when a different project is current. A provider for a
        // story that is not the current project never subscribes.
        var storyIsCurrentProject = StoryFile.CurrentProject is not null && StoryFile.CurrentProject != story;
        var storyHasNoContent = story.ProjectFile is null;

        // Initialize can be called again. The subscription check keeps it from registering
        // handlers twice.
        if (storyIsCurrentProject || storyHasNoContent || dispatcherSubscriptions is not null)
        {
            return;
        }

        var subscriptions = new CompositeDisposable();
        dispatcherSubscriptions = subscriptions;

        subscriptions.Add(Zaldaren.ApplicationDispatcher.Messages
            .Observe(new[]
            {
                typeof(NameChanged),
                typeof(Invalidated),
                typeof(DialogClosed),
                typeof(ElbeLia.SlideNumbers.Messages.IncludeInSlideCountsUpdated)
            })
            .Where(_ => !story.IsDisposing && !story.IsDisposed)
            .Subscribe(message =>
            {
                // A player properties dialog that was cancelled changed nothing, so no rebuild is
                // done.
                if (message is DialogClosed { Result: false })
                {
                    return;
                }

                Rebuild();
                UpdateThumbnails(story);
                Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.Rebuilt());
            }));

        subscriptions.Add(Zaldaren.ApplicationDispatcher.Messages.Observe(new[] { typeof(Uninitialized) })
            .Where(_ => !story.IsDisposing && !story.IsDisposed)
            .Subscribe(_ =>
            {
                // On Uninitialized the numbers are rebuilt, but thumbnails are not refreshed.
                Rebuild();
                Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.Rebuilt());
            }));
    }

    private static void UpdateThumbnails(Story story)
    {
        // Only slides with shapes that use slide-number variables show numbers. Only those
        // thumbnails are cleared, which keeps the refresh small.
        var shapesThatCanIncludeExclusions = story.GetVariablesUsed()
            .Where(item => SlideNumberVariables.Contains(item.VariableGuid))
            .Select(item => item.Object)
            .OfType<IShape>();

        var slides = shapesThatCanIncludeExclusions.Select(shape => shape.Slide)
            .Distinct();

        foreach (var slide in slides)
        {
            slide.ClearThumbnail(false);
        }
    }

    public void Dispose()
    {
        scenes?.Clear();
        slideNumberingCache.Clear();
        dispatcherSubscriptions?.Dispose();
    }

    public int GetSceneIndex(string sceneId)
    {
        var scene = scenes?.Keys
            .FirstOrDefault(scene => scene.UniqueKey == sceneId);

        // Scenes left out of numbering map to Empty and give 0, the same as an unknown id.
        if (scene is not null && scenes?[scene] != ProjectSceneVariables.Empty)
        {
            return scenes?[scene].SceneNumber ?? 0;
        }

        return 0;
    }

    public ISlideNumberingData Get(ISlideBase slide)
    {
        // Masters and layouts are never numbered. They get Layout, which differs from Empty only
        // in its menu marker.
        if (slide is IMasterSlide or ILayout)
        {
            return SlideNumberingData.Layout;
        }

        string? refKey = slide?.RootSlide?.UniqueKey;

        return refKey is not null &&
            slideNumberingCache.TryGetValue(refKey, out ISlideNumberingData? result) ?
            result :
            SlideNumberingData.Empty;
    }

    /// <summary>
    /// This throws KeyNotFoundException for a key that is not in the last rebuild. Get(ISlideBase)
    /// returns Empty instead.
    /// </summary>
    public ISlideNumberingData Get(string uniqueKey) => slideNumberingCache[uniqueKey];

    // WARNING THIS IS A PERFORMANCE HEAVY METHOD TO RUN.
    private void Rebuild()
    {
        // This guards against re-entry from messages dispatched during a rebuild. An exception
        // leaves the flag set and blocks every later rebuild.
        if (rebuilding)
        {
            return;
        }

        // Rebuilding derived numbers must not create undo steps.
        using var disposable = UndoManager?.DisableUndoRegistration();
        rebuilding = true;
        slideNumberingCache.Clear();

        (
            int totalSlides,
            int totalSlidesIncludingExclusions,
            int totalScenes,
            var scenes,
            var slideNumberCounts,
            var slideCache
        ) = GetProjectTotals(story);

        (
            int totalMenuSlides,
            int totalMenuEntries,
            var sectionCache,
            var sectionSlideCache
        ) = GetMenuData(slideCache, story);

        this.scenes = scenes;

        // The fifth value of ProjectTotals is TotalMenuEntries, and this passes totalMenuSlides
        // there. The fourth, TotalCompletableSlides, gets totalMenuEntries, so the names and
        // values do not line up in order.
        ProjectTotals = new(totalSlides, totalSlidesIncludingExclusions, totalScenes, totalMenuEntries, totalMenuSlides);

        foreach (var slide in slideCache.Values)
        {
            var projectSlideVariables = slideNumberCounts[slide];
            // Question bank slides that are not in the menu are marked NotValidInContext, not
            // NotPresentInMenu. This matters because SlideIsInMenu only checks for
            // NotPresentInMenu.
            var slideMenuVariables = sectionSlideCache.ContainsKey(slide)
                ? sectionSlideCache[slide]
                : slide.RootSlide.Scene is IQuestionBankScene
                    ? SlideMenuVariables.NotValidInContext
                    : SlideMenuVariables.NotPresentInMenu;

            var menuSectionVariables = sectionCache.ContainsKey(slide)
                ? sectionCache[slide]
                : MenuSectionVariables.Empty;

            var projectSlideVars = new ProjectSlideVariables(
                () => slide.Name,
                projectSlideVariables.SlideNumber,
                projectSlideVariables.NumberIncludingExclusions,
                projectSlideVariables.SlideNumberString,
                (slide as IPlayerSlideBase)?.Id);

            slideNumberingCache.Add(
                slide.UniqueKey,
                new SlideNumberingData(
                    menuSectionVariables,
                    scenes[slide.Scene],
                    projectSlideVars,
                    slideMenuVariables,
                    (slide as IStorylineSlideBase)?.IncludeInSlideCounts ?? true));
        }

        rebuilding = false;
    }

    /// <summary>
    /// An IncludeCount of zero or below means every question in the bank is drawn.
    /// </summary>
    private static int GetSlideDrawCount(IQuestionBankSlide questionBankSlide) =>
        questionBankSlide.IncludeCount > 0 ? questionBankSlide.IncludeCount : questionBankSlide.GetQuestionSlides().Count();

    private static (int TotalSlides,
        int TotalSlidesIncludingExclusions,
        int TotalScenes,
        Dictionary<IScene, ProjectSceneVariables> Scenes,
        Dictionary<ISlide, (int? SlideNumber,
        int? NumberIncludingExclusions, string SlideNumberString)> slideNumberCounts,
        Dictionary<Guid, ISlide> slideCacheDictionary) GetProjectTotals(IProject project)
    {
        Dictionary<Guid, ISlide> slideCacheDictionary = [];
        var scenes = new Dictionary<IScene, ProjectSceneVariables>();
        var slideNumberCounts = new Dictionary<ISlide, (int? SlideNumber, int? NumberIncludingExclusions, string SlideNumberString)>();

        int currentSlideCount = 0;
        int currentSlideCountIncludingExclusions = 0;
        int sceneCount = 0;

        void AddMenuToCache(ISlide slideToAdd)
        {
            // A question slide may already be cached through its bank, so adding by Guid must
            // ignore duplicates.
            if (!slideCacheDictionary.ContainsKey(slideToAdd.Guid))
            {
                slideCacheDictionary.Add(slideToAdd.Guid, slideToAdd);
            }
        }

        (int, int) ProcessScene(IScene scene)
        {
            int includedSlideCount = 0;
            int slideCount = 0;

            foreach (ISlide slide in scene.Slides)
            {
                // A slide is counted once, the first time it is met. This includes question slides
                // already registered through an earlier question bank.
                if (!slideNumberCounts.ContainsKey(slide))
                {
                    // This cast throws if a slide in a scene is not an IStorylineSlideBase. Every
                    // rebuild relies on all scene slides implementing it.
                    bool includedInCounts = ((IStorylineSlideBase)slide).IncludeInSlideCounts;

                    // numberIncludingExclusions is the 1-based position among included slides in
                    // this scene, despite its name. A question bank earlier in the scene moves it
                    // on by its full draw count.
                    int? numberIncludingExclusions = includedInCounts
                        ? includedSlideCount + 1
                        : null;

                    // The global number is the running total of earlier numbered scenes plus the
                    // position within this scene. For example, 10 slides before and a 2nd included
                    // slide here gives 12. Excluded slides get null for both numbers.
                    int? slideNumber = includedInCounts
                        ? currentSlideCount + numberIncludingExclusions
                        : null;

                    slideNumberCounts.Add(slide, (slideNumber, numberIncludingExclusions, slide.SlideNumber));

                    if (slide is IQuestionBankSlide questionBankSlide)
                    {
                        foreach (var questionSlide in questionBankSlide.GetQuestionSlides())
                        {
                            AddMenuToCache(questionSlide);
                            if (!slideNumberCounts.ContainsKey(questionSlide))
                            {
                                // Question slides inside a bank get no numbers of their own. Their
                                // place in the count is taken by the bank's draw count.
                                slideNumberCounts.Add(questionSlide, (null, null, string.Empty));
                            }
                        }

                        // The draw count adds to both counters whatever IncludeInSlideCounts says
                        // on the bank slide itself.
                        int drawCount = GetSlideDrawCount(questionBankSlide);
                        includedSlideCount += drawCount;
                        slideCount += drawCount;
                    }
                    else
                    {
                        includedSlideCount += includedInCounts ? 1 : 0;
                        slideCount++;
                    }

                    AddMenuToCache(slide);
                }
            }

            return (includedSlideCount, slideCount);
        }

        foreach (var scene in project.GetAllScenes())
        {
            (int numberOfSlidesIncluded, int numberOfSlidesIncludingExclusions) = ProcessScene(scene);

            // ProcessScene has already run, so slides in skipped scenes are still cached and
            // numbered. Their counts are not added to the running totals, and the scene gets no
            // scene number.
            if (!IsValidScene(scene) || !scene.Slides.OfType<IStorylineSlideBase>().Any(slide => slide.IncludeInSlideCounts))
            {
                scenes.Add(scene, ProjectSceneVariables.Empty);
                continue;
            }

            scenes.Add(scene,
                new ProjectSceneVariables(
                    ++sceneCount,
                    numberOfSlidesIncluded,
                    project.XApiActivityIds.Id));

            // Only scenes that get a scene number add to the running totals. That keeps global
            // slide numbers continuous across special or fully excluded scenes.
            currentSlideCount += numberOfSlidesIncluded;
            currentSlideCountIncludingExclusions += numberOfSlidesIncludingExclusions;
        }

        return (currentSlideCount, currentSlideCountIncludingExclusions, sceneCount, scenes, slideNumberCounts, slideCacheDictionary);
    }

    // Scenes within a project that don't impact the menu or slide numbering.
    public static bool IsValidScene(IScene scene)
        => scene is not IQuestionBankScene
            and not IMessagesScene
            and not IQuestionDrawScene
            and not IResultScene;

    /// <summary>
    ///     Parses a project's table of contents to obtain the total number of menu slides (without exclusions), the number
    ///     of top-level entries, and the section and menu numbering of each slide that is referenced in the menu.
    /// </summary>
    private static (int TotalSlides,
        int TotalEntries,
        Dictionary<ISlide, MenuSectionVariables> SectionCache,
        Dictionary<ISlide, SlideMenuVariables> SectionSlideCache)
        GetMenuData(Dictionary<Guid, ISlide> slideCache, Story story)
    {
        ITocEntries tableOfContents;
        // The table of contents is read inside a batch operation named for this rebuild.
        using (new BatchOperation(BatchOperations.RebuildingSlideNumbers, story, true, nameof(GetMenuData)))
        {
            tableOfContents = story.TableOfContents.GetToc() ?? new TocEntries();
        }

        int totalSlideCount = 0, totalItemCount = 0, totalExclusionCount = 0;
        int entryNumber = 0;
        Dictionary<ISlide, MenuSectionVariables> sectionCache = [];
        Dictionary<ISlide, SlideMenuVariables> tocSlideCache = [];

        foreach (ITocEntry section in tableOfContents)
        {
            int currentSectionSlideCount = 0, currentSectionExclusionCount = 0, currentSectionItemCount = 0;
            Stack<int> referenceStack = new();

            Dictionary<ISlide, (string Reference, int? MenuSlideNumber, int? NumberIncludingExclusions, ITocEntry TocEntry)> sectionSlideCache = [];

            int ProcessEntry(ITocEntry currentTocEntry, int levelIndex)
            {
                ISlide? currentTocEntrySlide = slideCache.GetValueOrDefault(currentTocEntry.ReferenceGuid);
                levelIndex++;

                bool includeInSlideCounts = (currentTocEntrySlide as IStorylineSlideBase)?.IncludeInSlideCounts ?? true;
                // The same slide can appear more than once in a section's menu. Only its first
                // appearance adds to slide and exclusion counts, while every appearance adds to
                // the item count.
                bool slideCached = currentTocEntrySlide is not null && sectionSlideCache.ContainsKey(currentTocEntrySlide);

                // Always check for the question bank slide first, as JIC it is also an ISlide
                if (currentTocEntrySlide is IQuestionBankSlide questionBankSlide && currentTocEntry is ITocSlideDrawEntry tocSlideDrawEntry)
                {
                    if (tocSlideDrawEntry.ShowSlideDrawContent)
                    {
                        int slideDrawCount = GetSlideDrawCount(questionBankSlide);

                        totalSlideCount += slideDrawCount;
                        totalItemCount += slideDrawCount;

                        currentSectionSlideCount += slideDrawCount;
                        currentSectionItemCount += slideDrawCount;

                        // A drawn bank takes up draw-count reference positions at its level, not
                        // one. So after a draw of 3 at index 1 the next sibling is numbered 5, and
                        // ProcessEntry returns this raised index to its caller.
                        levelIndex += slideDrawCount - 1; // Add onto the reference count
                    }
                }
                else if (currentTocEntrySlide is not null)
                {
                    if (!slideCached)
                    {
                        ++totalSlideCount;
                        ++currentSectionSlideCount;
                        if (!includeInSlideCounts)
                        {
                            ++totalExclusionCount;
                            ++currentSectionExclusionCount;
                        }
                    }

                    ++totalItemCount;
                    ++currentSectionItemCount;
                }

                referenceStack.Push(levelIndex);

                if (currentTocEntrySlide is not null)
                {
                    // A repeated slide is re-added so that the last appearance in the section wins
                    // the reference and menu numbers.
                    if (slideCached)
                    {
                        sectionSlideCache.Remove(currentTocEntrySlide);
                    }

                    sectionSlideCache.Add(currentTocEntrySlide,
                        (string.Join(ReferenceSeparator, referenceStack.Reverse().Select(x => x.ToString()).ToArray()),
                        includeInSlideCounts ? currentSectionItemCount - currentSectionExclusionCount : null,
                        includeInSlideCounts ? totalItemCount - totalExclusionCount : null,
                        currentTocEntry));
                }

                int currentTocEntryIndexLocal = 0;
                foreach (ITocEntry childEntry in currentTocEntry.Entries)
                {
                    currentTocEntryIndexLocal = ProcessEntry(childEntry, currentTocEntryIndexLocal);
                }

                referenceStack.Pop();
                return levelIndex;
            }

            // entryNumber carries on across sections, so top-level references keep counting up
            // over the whole menu rather than restarting per section.
            entryNumber = ProcessEntry(section, entryNumber);

            var sectionVariables = new MenuSectionVariables(
                section.Index + 1,
                currentSectionSlideCount - currentSectionExclusionCount);

            foreach (var sectionSlide in sectionSlideCache)
            {
                // A slide that appears in several sections keeps the section and menu data of the
                // first section it appears in.
                if (!sectionCache.ContainsKey(sectionSlide.Key))
                {
                    sectionCache.Add(sectionSlide.Key, sectionVariables);
                }

                if (!tocSlideCache.ContainsKey(sectionSlide.Key))
                {
                    tocSlideCache.Add(
                        sectionSlide.Key,
                        new SlideMenuVariables(
                            sectionSlide.Value.Reference,
                            sectionSlide.Value.MenuSlideNumber,
                            sectionSlide.Value.NumberIncludingExclusions,
                            () => sectionSlide.Value.TocEntry.Text));
                }
            }
        }

        // Menu slide total leaves out excluded slides and repeats. Entries is the last top-level
        // index.
        return (totalSlideCount - totalExclusionCount, entryNumber, sectionCache, tocSlideCache);
    }

    private sealed class MenuSectionVariables(int? sectionNumber, int? sectionTotalSlides)
    {
        public int? SectionNumber { get; } = sectionNumber;
        public int? SectionTotalSlides { get; } = sectionTotalSlides;

        public static readonly MenuSectionVariables Empty = new(null, null);
    }

    private sealed class ProjectSceneVariables(int? sceneNumber, int? totalSlides, string? activityId)
    {
        public int? SceneNumber { get; } = sceneNumber;
        public int? TotalSlides { get; } = totalSlides;
        public string? ActivityId { get; } = activityId;

        public static readonly ProjectSceneVariables Empty = new(null, null, null);
    }

    private sealed class ProjectSlideVariables(
        Func<string>? getTitleFunc,
        int? slideNumber,
        int? sceneSlideNumber,
        string reference,
        string? slideId)
    {
        private readonly Func<string> getTitleFunc = getTitleFunc ?? (() => string.Empty);

        /// <summary>
        /// Gets the title of the slide. This is not stored at cache time,
        /// as a slide may have its name updated after the cache has been built.
        /// </summary>
        public string Title => getTitleFunc.Invoke();

        public int? SlideNumber { get; } = slideNumber;
        public int? SceneSlideNumber { get; } = sceneSlideNumber;
        public string Reference { get; } = reference;
        public string? SlideId { get; } = slideId;

        public static readonly ProjectSlideVariables Empty = new(null, null, null, string.Empty, null);
    }
    private sealed class SlideMenuVariables(string reference, int? sectionIndex, int? menuIndex, Func<string>? getTitleFunc)
    {
        private readonly Func<string> getTitleFunc = getTitleFunc ?? (() => string.Empty);

        public string Reference { get; } = reference;
        public int? SectionIndex { get; } = sectionIndex;
        public int? MenuIndex { get; } = menuIndex;
        public string Title => getTitleFunc.Invoke();

        /// <summary>
        /// These two instances hold equal values and are told apart only by reference, so they must
        /// stay distinct objects.
        /// </summary>
        public static readonly SlideMenuVariables NotPresentInMenu = new(string.Empty, null, null, () => string.Empty);
        public static readonly SlideMenuVariables NotValidInContext = new(string.Empty, null, null, () => string.Empty);
    }

    private sealed class SlideNumberingData(
        MenuSectionVariables menuSectionVariables,
        ProjectSceneVariables projectSceneVariables,
        ProjectSlideVariables projectSlideVariables,
        SlideMenuVariables slideMenuVariables,
        bool includedInNumbering) : ISlideNumberingData
    {
        public static readonly SlideNumberingData Empty =
            new(MenuSectionVariables.Empty,
                ProjectSceneVariables.Empty,
                ProjectSlideVariables.Empty,
                SlideMenuVariables.NotPresentInMenu,
                true);

        public static readonly SlideNumberingData Layout =
            new(MenuSectionVariables.Empty,
                ProjectSceneVariables.Empty,
                ProjectSlideVariables.Empty,
                SlideMenuVariables.NotValidInContext,
                true);

        public string? MenuSlideReference => slideMenuVariables.Reference;
        public int? MenuSectionNumber => menuSectionVariables.SectionNumber;
        public string? MenuSlideTitle => slideMenuVariables.Title;
        public int? MenuSectionTotalSlides => menuSectionVariables.SectionTotalSlides;
        public int? MenuSlideNumberInSection => slideMenuVariables.SectionIndex;

        public int? ProjectSceneNumber => projectSceneVariables.SceneNumber;
        public string ProjectSlideTitle => projectSlideVariables.Title;
        public int? ProjectSlideNumber => projectSlideVariables.SlideNumber;
        public string? ProjectSlideReference => projectSlideVariables.Reference;
        public int? ProjectSceneSlideNumber => projectSlideVariables.SceneSlideNumber;
        public int? ProjectSceneTotalSlides => projectSceneVariables.TotalSlides;

        public bool SlideIsInMenu => slideMenuVariables != SlideMenuVariables.NotPresentInMenu;
        public bool SlideIsIncluded { get; } = includedInNumbering;
        public string? ProjectActivityId => projectSceneVariables.ActivityId;
        public string? SlideId => projectSlideVariables.SlideId;
        public int? MenuSlideNumber => slideMenuVariables.MenuIndex;
    }

    public static class BatchOperations
    {
        public static readonly string RebuildingSlideNumbers = nameof(RebuildingSlideNumbers);
    }

    public static class Messages
    {
        public sealed class Rebuilt;
    }
}
