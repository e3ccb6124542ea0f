/*
 * Reads and patches a slide's playback and player settings: advance and revisit modes, navigation
 * buttons and swipes, the submit button, player tabs and seekbar, and which quiz's results slide
 * counts the slide as a question. Apply captures a SlideSnapshot first and applies each non-null
 * patch field inside a batch operation. It then syncs navigation triggers against that first
 * snapshot, handles the results slide outside the batch, and compares a second snapshot with the
 * first to produce one outcome per changed field, merged with any failures. Read captures one
 * snapshot and returns raw values plus localized display rows. Question bank slides are refused by
 * both methods.
 */
using IResultsInteraction = Zaldaren.Design.Shapes.IResultsInteraction;
using Zaldaren.Design.Shapes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Enums;
using Zaldaren.Model.Player;
using Zaldaren.Design.Publish;
using ElbeLia.AI.Chat.Tools.Slides.Args;
using ElbeLia.AI.Properties;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using ElbeLia.Slides;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.Slides;

internal sealed partial class SlidePropertiesHelper
{
    /// <summary>
    /// Returns one success outcome per changed field, or a single no-op when nothing changed. When
    /// any failure was collected, that no-op is dropped and the failures are appended after the
    /// successes. Example: a patch turning NextButton off and EnablePlayerNavigation on, for a
    /// non-interaction slide, yields the Next button change line followed by the player navigation
    /// failure.
    /// </summary>
    public IReadOnlyList<SlideOperationOutcome> Apply(
        IStorylineSlideBase slide,
        IProject project,
        SlidePropertiesPatch patch,
        IUndoGroup undoGroup = null)
    {
        // Nothing is read or changed for question bank slides; the caller gets a single
        // not-applicable no-op.
        if (slide.IsQuestionBankSlide)
            return [NotApplicable(slide)];

        // Must be taken before any edit: SyncNavigationTriggers uses it to tell which directions
        // changed, BuildChangeOutcomes compares against it, and the Reset check below needs the
        // player-features state from before ApplyPlayerFeatures ran.
        SlideSnapshot before = Capture(slide, project);

        using (new BatchOperation("PlayerLayoutName", project))
        {
            // Runs before the tab step so that a switch to custom features has already copied
            // explicit values when the tab fields are written.
            ApplyPlayerFeatures(slide, patch.PlayerFeatures);

            if (patch.Advances.HasValue)
                slide.AdvanceMode = patch.Advances.Value;

            if (patch.WhenRevisiting.HasValue)
                slide.ResetMode = patch.WhenRevisiting.Value;

            // On non-interaction slides this field is skipped silently here; the failure for it is
            // added after the batch.
            if (patch.EnablePlayerNavigation.HasValue && slide.HasInteraction)
                slide.GetInteraction().EnableRevisitNavigation = patch.EnablePlayerNavigation.Value;

            ApplyNavigationButtons(slide, patch);
            ApplyPlayerTabsAndSeekbar(slide, patch);
            // Must follow both button steps, because it compares the flags now set on the slide
            // with the before snapshot.
            SyncNavigationTriggers(slide, before);
        }

        var resultsAndWarnings = new List<SlideOperationOutcome>();
        // A null ResultsSlideId leaves quiz membership untouched, while an empty string or "none"
        // means clear. This step runs outside the batch and is the only one that records quizzes
        // in undoGroup.
        if (patch.ResultsSlideId is not null)
        {
            if (!SupportsResultsSlide(slide))
            {
                resultsAndWarnings.Add(SlideOperationOutcome.Failure(
                    slide.UniqueKey,
                    slide.DisplayName,
                    $"Results slide doesn't apply to {slide.DisplayName}."));
            }
            else if (!TryResolveResultsSlideGuid(project, patch.ResultsSlideId,
                         out Guid targetResultsSlideGuid,
                         out string resolveError))
            {
                resultsAndWarnings.Add(SlideOperationOutcome.Failure(
                    slide.UniqueKey,
                    slide.DisplayName,
                    resolveError));
            }
            else
            {
                // When the id means none, the target is Guid.Empty, so the slide is removed from
                // every quiz that holds it, unless some quiz's ResultSlideGuid is itself
                // Guid.Empty.
                ApplyResultsSlide(slide, project, targetResultsSlideGuid, undoGroup);
            }
        }

        if (patch.EnablePlayerNavigation.HasValue && !slide.HasInteraction)
            resultsAndWarnings.Add(SlideOperationOutcome.Failure(
                slide.UniqueKey,
                slide.DisplayName,
                $"Enable player navigation doesn't apply to {slide.DisplayName} because it isn't a question or quiz slide."));

        if (patch.SubmitButton.HasValue && !slide.HasInteraction)
            resultsAndWarnings.Add(SlideOperationOutcome.Failure(
                slide.UniqueKey,
                slide.DisplayName,
                $"The submit button doesn't apply to {slide.DisplayName} because it isn't a question or quiz slide."));

        // Checked against the before snapshot because Reset does nothing on a slide that already
        // uses player defaults, so the after state cannot show it.
        if (patch.PlayerFeatures == PlayerFeaturesMode.Reset && before.UsesPlayerDefaults)
            resultsAndWarnings.Add(SlideOperationOutcome.Failure(
                slide.UniqueKey,
                slide.DisplayName,
                $"Reset player features doesn't apply to {slide.DisplayName} because it uses player defaults. Switch to custom first, or use playerDefaults."));

        // The after snapshot is taken after the results slide step, so a membership change shows
        // up as a Results slide change line.
        IReadOnlyList<SlideOperationOutcome> changeOutcomes = BuildChangeOutcomes(slide, before, Capture(slide, project));

        if (resultsAndWarnings.Count == 0)
            return changeOutcomes;

        // Only successes are kept, which drops the "already had the requested properties" no-op
        // when the sole outcome was that no-op.
        var combined = changeOutcomes.Where(o => o.IsSuccess).ToList();
        combined.AddRange(resultsAndWarnings);
        return combined;
    }

    /// <summary>
    /// Falls back to slide.Project when no project is given. Enum values are returned as their
    /// names. availableResultsSlides is null for slides that cannot have a results slide.
    /// displayRows only shows tab values when the slide uses custom features.
    /// </summary>
    public object Read(IStorylineSlideBase slide, IProject project = null)
    {
        if (slide.IsQuestionBankSlide)
            return new { key = slide.UniqueKey, displayName = slide.DisplayName, applies = false };

        project ??= slide.Project;
        SlideSnapshot snapshot = Capture(slide, project);
        bool supportsResults = SupportsResultsSlide(slide);
        return new
        {
            key = slide.UniqueKey,
            displayName = slide.DisplayName,
            applies = true,
            advances = snapshot.Advances.ToString(),
            whenRevisiting = snapshot.WhenRevisiting.ToString(),
            enablePlayerNavigation = snapshot.EnablePlayerNavigation,
            isInteractionSlide = slide.HasInteraction,
            previousButton = snapshot.PreviousButton,
            nextButton = snapshot.NextButton,
            submitButton = snapshot.SubmitButton,
            hasPlayerNavigationControls = slide.HasInteraction,
            resultsSlideId = snapshot.ResultsSlideId,
            resultsSlideDisplayName = snapshot.ResultsSlideDisplayName,
            supportsResultsSlide = supportsResults,
            availableResultsSlides = supportsResults ? GetAvailableResultsSlides(project) : null,
            previousSwipe = snapshot.PreviousSwipe,
            nextSwipe = snapshot.NextSwipe,
            playerFeaturesMode = snapshot.UsesPlayerDefaults ? PlayerFeaturesMode.PlayerDefaults.ToString() : PlayerFeaturesMode.Custom.ToString(),
            menuTab = snapshot.MenuTab,
            resourcesTab = snapshot.ResourcesTab,
            glossaryTab = snapshot.GlossaryTab,
            notesTab = snapshot.NotesTab,
            seekbar = snapshot.Seekbar,
            displayRows = BuildDisplayRows(slide, snapshot)
        };
    }

    #region Player features

    /// <summary>
    /// A null mode leaves features alone. Custom and PlayerDefaults act only when the slide is not
    /// already in that state. Reset acts only on slides with custom features, so on a defaults
    /// slide it changes nothing and Apply reports it as a failure.
    /// </summary>
    private static void ApplyPlayerFeatures(IStorylineSlideBase slide, PlayerFeaturesMode? mode)
    {
        if (mode is null)
            return;

        switch (mode.Value)
        {
            case PlayerFeaturesMode.Custom:
                if (slide.HasDefaultFeatures)
                    SwitchToCustomFeatures(slide);
                break;
            case PlayerFeaturesMode.PlayerDefaults:
                if (!slide.HasDefaultFeatures)
                    slide.ResetSlideNavigationData();
                break;
            case PlayerFeaturesMode.Reset:
                if (!slide.HasDefaultFeatures)
                    slide.ResetPlayerLayout(true);
                break;
        }
    }

    /// <summary>
    /// Called only while HasDefaultFeatures is true, from the Custom mode and from any tab or
    /// seekbar edit.
    /// </summary>
    private static void SwitchToCustomFeatures(IStorylineSlideBase slide)
    {
        // Copy player defaults first so other patch fields operate on explicit values.
        slide.ResetPlayerLayout(false);
        slide.SlideNavigationData.DefaultFeatures = false;
    }

    #endregion

    #region Navigation controls

    /// <summary>
    /// Sets only the slide's flags; the matching triggers are added or removed later by
    /// SyncNavigationTriggers. The submit flag is written only on interaction slides.
    /// </summary>
    private static void ApplyNavigationButtons(IStorylineSlideBase slide, SlidePropertiesPatch patch)
    {
        if (patch.PreviousButton.HasValue)
            slide.HasPreviousButton = patch.PreviousButton.Value;

        if (patch.NextButton.HasValue)
            slide.HasNextButton = patch.NextButton.Value;

        if (patch.PreviousSwipe.HasValue)
            slide.HasPreviousGesture = patch.PreviousSwipe.Value;

        if (patch.NextSwipe.HasValue)
            slide.HasNextGesture = patch.NextSwipe.Value;

        if (patch.SubmitButton.HasValue && slide.HasInteraction)
            slide.HasSubmitButton = patch.SubmitButton.Value;
    }

    #endregion

    #region Player tabs and seekbar

    /// <summary>
    /// Returns early when no tab or seekbar field is given, so a slide on player defaults stays on
    /// defaults. Otherwise any of these fields forces custom features. Example: a patch with only
    /// MenuTab false, on a defaults slide, switches it to custom and also reports a Player features
    /// change from defaults to custom.
    /// </summary>
    private static void ApplyPlayerTabsAndSeekbar(IStorylineSlideBase slide, SlidePropertiesPatch patch)
    {
        if (!patch.MenuTab.HasValue &&
            !patch.ResourcesTab.HasValue &&
            !patch.GlossaryTab.HasValue &&
            !patch.NotesTab.HasValue &&
            !patch.Seekbar.HasValue)
            return;

        if (slide.HasDefaultFeatures)
            SwitchToCustomFeatures(slide);

        ISlideNavigationData data = slide.SlideNavigationData;

        if (patch.MenuTab.HasValue)
            data.MenuTab = patch.MenuTab.Value;

        if (patch.ResourcesTab.HasValue)
            data.ResourcesTab = patch.ResourcesTab.Value;

        if (patch.GlossaryTab.HasValue)
            data.GlossaryTab = patch.GlossaryTab.Value;

        if (patch.NotesTab.HasValue)
            data.NotesTab = patch.NotesTab.Value;

        // The single Seekbar value drives the seek bar, replay and play/pause controls together.
        // Capture reads back only the "seekbar" control state.
        if (patch.Seekbar.HasValue)
        {
            data.SeekBar = patch.Seekbar.Value;
            data.ReplayButton = patch.Seekbar.Value;
            data.PlayPauseButton = patch.Seekbar.Value;
        }
    }

    #endregion

    #region Results slide

    /// <summary>
    /// Leaves the slide a member of exactly the quizzes whose results slide is the target, and
    /// removes it from all others. Example: quiz A has results R1, quiz B has R2, the slide is in
    /// A, and the target is R2. A drops the slide and gains an exclusion, while B adds the slide
    /// and loses its exclusion. Each quiz is added to undoGroup before it changes, and nothing is
    /// done when project is not an IStory.
    /// </summary>
    private static void ApplyResultsSlide(IStorylineSlideBase slide, IProject project, Guid targetResultsSlideGuid, IUndoGroup undoGroup)
    {
        if (project is not IStory story)
            return;

        Guid slideGuid = slide.Guid;
        IInteractionBaseShape interaction = slide.GetInteraction();

        foreach (IQuiz quiz in story.QuizManager.GetQuizzes())
        {
            List<Guid> questionIds = quiz.GetQuestionIDs();
            bool assigned = questionIds.Contains(slideGuid);

            // The target quiz only adds the slide when it is missing, so repeating the same patch
            // changes nothing.
            if (targetResultsSlideGuid == quiz.ResultSlideGuid)
            {
                if (!assigned)
                {
                    undoGroup?.Add(quiz);
                    quiz.AddQuestionID(slideGuid);

                    interaction?.RemoveExcludeFromQuizID(quiz.Guid);
                }

                continue;
            }

            // A non-target quiz that doesn't hold the slide is left alone, and no exclusion is
            // added for it.
            if (!assigned)
                continue;

            undoGroup?.Add(quiz);
            quiz.RemoveQuestionID(slideGuid);

            interaction?.AddExcludeFromQuizID(quiz.Guid);
        }
    }

    /// <summary>
    /// Succeeds with Guid.Empty for none-style ids. Otherwise it compares the trimmed id, ignoring
    /// case, with the UniqueKey of each quiz's results slide, and the first match wins. Quizzes
    /// whose results slide isn't found in the project are skipped. Example: " r2 " matches a
    /// results slide keyed "R2".
    /// </summary>
    private static bool TryResolveResultsSlideGuid(
        IProject project,
        string resultsSlideId,
        out Guid targetGuid,
        out string errorMessage)
    {
        targetGuid = Guid.Empty;
        errorMessage = null;

        if (IsNoneResultsSlideId(resultsSlideId))
            return true;

        if (project is not IStory story)
        {
            errorMessage = "No project is open.";
            return false;
        }

        string requestedKey = resultsSlideId.Trim();

        foreach (IQuiz quiz in story.QuizManager.GetQuizzes())
        {
            ISlide resultsSlide = project.GetSlide(quiz.ResultSlideGuid);
            if (resultsSlide is null)
                continue;

            if (!string.Equals(resultsSlide.UniqueKey, requestedKey, StringComparison.OrdinalIgnoreCase))
                continue;

            targetGuid = quiz.ResultSlideGuid;
            return true;
        }

        errorMessage = $"Results slide with id '{requestedKey}' was not found. " +
                       "Use a results slide id from availableResultsSlides, or empty/'none' to clear.";
        return false;
    }

    /// <summary>
    /// Treats null, blank and any casing of "none", with surrounding spaces, as a request to clear;
    /// for example "  NONE " counts.
    /// </summary>
    private static bool IsNoneResultsSlideId(string resultsSlideId)
    {
        return string.IsNullOrWhiteSpace(resultsSlideId) ||
               string.Equals(resultsSlideId.Trim(), "none", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// True only for interaction slides whose interaction is not itself a results interaction, so
    /// results slides cannot be assigned a results slide.
    /// </summary>
    private static bool SupportsResultsSlide(IStorylineSlideBase slide)
    {
        return slide.HasInteraction && slide.GetInteraction() is not IResultsInteraction;
    }

    /// <summary>
    /// Only quizzes whose results are their questions count; the first such quiz holding this question decides
    /// the reported results slide.
    /// </summary>
    private static IStorylineSlideBase GetResultSlideFromSlide(IStorylineSlideBase slide, IProject project)
    {
        if (project is not IStory story)
            return null;

        foreach (IQuiz quiz in story.QuizManager.GetQuizzes())
        {
            if (quiz.ResultsMode != QuizResultsMode.Questions)
                continue;

            foreach (Guid questionId in quiz.GetQuestionIDs())
            {
                if (questionId != slide.Guid)
                    continue;

                // Returns on the first match. If that slide is not an IStorylineSlideBase, the
                // result is null rather than moving on to later quizzes. Because only
                // Questions-mode quizzes are checked, a slide held by a quiz in another mode reads
                // as having no results slide.
                return project.GetSlide(quiz.ResultSlideGuid) as IStorylineSlideBase;
            }
        }

        return null;
    }

    /// <summary>
    /// Results slides shared by several quizzes, or keys differing only in case, appear once,
    /// keeping the first in quiz order. Missing slides are dropped. Each key listed is one that
    /// TryResolveResultsSlideGuid accepts.
    /// </summary>
    private static object[] GetAvailableResultsSlides(IProject project)
    {
        if (project is not IStory story)
            return [];

        return story.QuizManager.GetQuizzes()
            .Select(quiz => project.GetSlide(quiz.ResultSlideGuid))
            .Where(slide => slide is not null)
            .GroupBy(slide => slide.UniqueKey, StringComparer.OrdinalIgnoreCase)
            .Select(group => group.First())
            .Select(slide => new { key = slide.UniqueKey, displayName = slide.DisplayName })
            .Cast<object>()
            .ToArray();
    }

    #endregion

    #region Snapshot and outcomes

    /// <summary>
    /// Brings the slide's Previous, Next and Submit triggers in line with the buttons and swipes now set, for
    /// each direction that changed since <paramref name="before"/>.
    /// </summary>
    private static void SyncNavigationTriggers(IStorylineSlideBase slide, SlideSnapshot before)
    {
        // One triggers instance serves all directions and the final cleanup.
        Zaldaren.Design.Triggers.INavigationTriggers triggers = slide.CreateNavigationTriggersInstance();

        // A direction is reworked only when its button or swipe flag differs from the before
        // snapshot; unchanged directions keep their existing triggers.
        if (slide.HasPreviousButton != before.PreviousButton || slide.HasPreviousGesture != before.PreviousSwipe)
        {
            ApplyDirection(
                NavigationStateFor(slide.HasPreviousButton, slide.HasPreviousGesture),
                slide.HasPreviousButton,
                slide.HasPreviousGesture,
                state => triggers.AddPreviousNavigation(state, true),
                triggers.RemovePreviousButton,
                triggers.RemovePreviousGesture);
        }

        if (slide.HasNextButton != before.NextButton || slide.HasNextGesture != before.NextSwipe)
        {
            ApplyDirection(
                NavigationStateFor(slide.HasNextButton, slide.HasNextGesture),
                slide.HasNextButton,
                slide.HasNextGesture,
                state => triggers.AddNextNavigation(state, true),
                triggers.RemoveNextButton,
                triggers.RemoveNextGesture);
        }

        // The submit trigger is reconciled only on interaction slides, matching where
        // ApplyNavigationButtons writes HasSubmitButton.
        if (slide.HasInteraction && slide.HasSubmitButton != before.SubmitButton)
        {
            if (slide.HasSubmitButton)
                triggers.AddSubmitButton();
            else
                triggers.RemoveSubmitButton();
        }

        // Runs on every Apply, even when no direction changed.
        triggers.RemoveUnusedNavigationTriggers();
    }

    /// <summary>
    /// Adds navigation for any state other than None, then removes the button or gesture parts that
    /// are no longer wanted.
    /// </summary>
    private static void ApplyDirection(
        NavigationState state,
        bool hasButton,
        bool hasGesture,
        Action<NavigationState> addNavigation,
        Action removeButton,
        Action removeGesture)
    {
        if (state != NavigationState.None)
            addNavigation(state);

        // Example: button off and gesture on gives Gesture, so navigation is added for the gesture
        // and the button part is removed. With both off, the state is None, nothing is added and
        // both parts are removed.
        if (!hasButton)
            removeButton();

        if (!hasGesture)
            removeGesture();
    }

    /// <summary>
    /// Combines flags: button and gesture both on gives Button | Gesture; neither gives None.
    /// </summary>
    private static NavigationState NavigationStateFor(bool hasButton, bool hasGesture)
    {
        NavigationState state = NavigationState.None;
        if (hasButton)
            state |= NavigationState.Button;
        if (hasGesture)
            state |= NavigationState.Gesture;
        return state;
    }

    /// <summary>
    /// The results slide is looked up only for slides that support one, so other slides get null
    /// for ResultsSlideId and ResultsSlideDisplayName. EnablePlayerNavigation is false on
    /// non-interaction slides. MenuTab is read from the "outline" control and NotesTab from
    /// "transcript".
    /// </summary>
    private static SlideSnapshot Capture(IStorylineSlideBase slide, IProject project)
    {
        IStorylineSlideBase resultSlide = SupportsResultsSlide(slide)
            ? GetResultSlideFromSlide(slide, project)
            : null;

        return new SlideSnapshot
        {
            Advances = slide.AdvanceMode,
            WhenRevisiting = slide.ResetMode,
            EnablePlayerNavigation = slide.HasInteraction && slide.GetInteraction().EnableRevisitNavigation,
            PreviousButton = slide.HasPreviousButton,
            NextButton = slide.HasNextButton,
            SubmitButton = slide.HasSubmitButton,
            ResultsSlideId = resultSlide?.UniqueKey,
            ResultsSlideDisplayName = resultSlide?.DisplayName,
            PreviousSwipe = slide.HasPreviousGesture,
            NextSwipe = slide.HasNextGesture,
            UsesPlayerDefaults = slide.HasDefaultFeatures,
            MenuTab = slide.GetPlayerControlCheckedState("outline"),
            ResourcesTab = slide.GetPlayerControlCheckedState("resources"),
            GlossaryTab = slide.GetPlayerControlCheckedState("glossary"),
            NotesTab = slide.GetPlayerControlCheckedState("transcript"),
            Seekbar = slide.GetPlayerControlCheckedState("seekbar")
        };
    }

    /// <summary>
    /// Compares each field by its display text with an ordinal comparison, so any two values that
    /// share a description count as unchanged. Player navigation and results slide lines appear
    /// only for slides where they apply. An empty result becomes a single no-op.
    /// </summary>
    private static IReadOnlyList<SlideOperationOutcome> BuildChangeOutcomes(
        IStorylineSlideBase slide,
        SlideSnapshot before,
        SlideSnapshot after)
    {
        var outcomes = new List<SlideOperationOutcome>();

        void Change(string label, string oldValue, string newValue)
        {
            // Example: Next button going from Yes to No passes the label, "Yes" and "No" to the
            // change-line format and adds one success; equal texts add nothing.
            if (string.Equals(oldValue, newValue, StringComparison.Ordinal))
                return;

            string line = string.Format(CultureInfo.CurrentCulture,
                Resources.SlideLayerModificationConsolidatedChangeLineFormat, label, oldValue, newValue);

            outcomes.Add(SlideOperationOutcome.Success(
                slide.UniqueKey,
                slide.Scene?.UniqueKey,
                slide.DisplayName,
                line,
                false));
        }

        Change(Resources.SlideProperties_Advances,
            AdvanceModeInfo.GetDescription(before.Advances),
            AdvanceModeInfo.GetDescription(after.Advances));

        Change(Resources.SlideProperties_WhenRevisiting,
            ResetModeInfo.GetDescription(before.WhenRevisiting),
            ResetModeInfo.GetDescription(after.WhenRevisiting));

        if (slide.HasInteraction)
        {
            Change(Resources.SlideProperties_EnablePlayerNavigation,
                YesNo(before.EnablePlayerNavigation),
                YesNo(after.EnablePlayerNavigation));
        }

        Change(Resources.SlideProperties_PreviousButton, YesNo(before.PreviousButton), YesNo(after.PreviousButton));
        Change(Resources.SlideProperties_NextButton, YesNo(before.NextButton), YesNo(after.NextButton));
        Change(Resources.SlideProperties_SubmitButton, YesNo(before.SubmitButton), YesNo(after.SubmitButton));

        if (SupportsResultsSlide(slide))
        {
            Change(Resources.SlideProperties_ResultsSlide,
                ResultsSlideText(before.ResultsSlideDisplayName),
                ResultsSlideText(after.ResultsSlideDisplayName));
        }
        Change(Resources.SlideProperties_PreviousSwipe, YesNo(before.PreviousSwipe), YesNo(after.PreviousSwipe));
        Change(Resources.SlideProperties_NextSwipe, YesNo(before.NextSwipe), YesNo(after.NextSwipe));
        Change(Resources.SlideProperties_PlayerFeatures,
            PlayerFeaturesText(before.UsesPlayerDefaults),
            PlayerFeaturesText(after.UsesPlayerDefaults));
        Change(Resources.SlideProperties_MenuTab, YesNo(before.MenuTab), YesNo(after.MenuTab));
        Change(Resources.SlideProperties_ResourcesTab, YesNo(before.ResourcesTab), YesNo(after.ResourcesTab));
        Change(Resources.SlideProperties_GlossaryTab, YesNo(before.GlossaryTab), YesNo(after.GlossaryTab));
        Change(Resources.SlideProperties_NotesTab, YesNo(before.NotesTab), YesNo(after.NotesTab));
        Change(Resources.SlideProperties_Seekbar, YesNo(before.Seekbar), YesNo(after.Seekbar));

        if (outcomes.Count == 0)
            outcomes.Add(SlideOperationOutcome.NoOp(
                slide.UniqueKey, slide.DisplayName,
                $"{slide.DisplayName} already had the requested properties."));

        return outcomes;
    }

    /// <summary>
    /// Rows follow the same order as the change lines. Submit and player navigation rows appear
    /// only on interaction slides. The five tab rows appear only when the slide uses custom
    /// features, because player defaults decide them otherwise.
    /// </summary>
    private static object[] BuildDisplayRows(IStorylineSlideBase slide, SlideSnapshot s)
    {
        object Row(string label, string value) => new { Label = label, Value = value };

        var rows = new List<object>
        {
            Row(Resources.SlideProperties_Advances, AdvanceModeInfo.GetDescription(s.Advances)),
            Row(Resources.SlideProperties_WhenRevisiting, ResetModeInfo.GetDescription(s.WhenRevisiting))
        };

        if (slide.HasInteraction)
        {
            rows.Add(Row(Resources.SlideProperties_EnablePlayerNavigation, YesNo(s.EnablePlayerNavigation)));
        }

        rows.Add(Row(Resources.SlideProperties_PreviousButton, YesNo(s.PreviousButton)));
        rows.Add(Row(Resources.SlideProperties_NextButton, YesNo(s.NextButton)));
        if (slide.HasInteraction)
            rows.Add(Row(Resources.SlideProperties_SubmitButton, YesNo(s.SubmitButton)));
        if (SupportsResultsSlide(slide))
        {
            rows.Add(Row(Resources.SlideProperties_ResultsSlide, ResultsSlideText(s.ResultsSlideDisplayName)));
        }
        rows.Add(Row(Resources.SlideProperties_PreviousSwipe, YesNo(s.PreviousSwipe)));
        rows.Add(Row(Resources.SlideProperties_NextSwipe, YesNo(s.NextSwipe)));
        rows.Add(Row(Resources.SlideProperties_PlayerFeatures, PlayerFeaturesText(s.UsesPlayerDefaults)));
        if (!s.UsesPlayerDefaults)
        {
            rows.Add(Row(Resources.SlideProperties_MenuTab, YesNo(s.MenuTab)));
            rows.Add(Row(Resources.SlideProperties_ResourcesTab, YesNo(s.ResourcesTab)));
            rows.Add(Row(Resources.SlideProperties_GlossaryTab, YesNo(s.GlossaryTab)));
            rows.Add(Row(Resources.SlideProperties_NotesTab, YesNo(s.NotesTab)));
            rows.Add(Row(Resources.SlideProperties_Seekbar, YesNo(s.Seekbar)));
        }

        return rows.ToArray();
    }

    /// <summary>
    /// Immutable after Capture, via init-only properties, so the before and after copies cannot
    /// drift while Apply is running.
    /// </summary>
    private sealed class SlideSnapshot
    {
        public AdvanceMode Advances { get; init; }
        public ResetMode WhenRevisiting { get; init; }
        public bool EnablePlayerNavigation { get; init; }
        public bool PreviousButton { get; init; }
        public bool NextButton { get; init; }
        public bool SubmitButton { get; init; }
        public string ResultsSlideId { get; init; }
        public string ResultsSlideDisplayName { get; init; }
        public bool PreviousSwipe { get; init; }
        public bool NextSwipe { get; init; }
        public bool UsesPlayerDefaults { get; init; }
        public bool MenuTab { get; init; }
        public bool ResourcesTab { get; init; }
        public bool GlossaryTab { get; init; }
        public bool NotesTab { get; init; }
        public bool Seekbar { get; init; }
    }

    private static SlideOperationOutcome NotApplicable(IStorylineSlideBase slide) =>
        SlideOperationOutcome.NoOp(
            slide.UniqueKey,
            slide.DisplayName,
            $"Slide properties don't apply to {slide.DisplayName}.");

    /// <summary>
    /// Both the display rows and the change comparison use these localized strings, so booleans are
    /// compared as their Yes and No texts.
    /// </summary>
    private static string YesNo(bool value) => value ? Resources.SlideLayerChat_Yes : Resources.SlideLayerChat_No;

    private static string PlayerFeaturesText(bool usesPlayerDefaults) =>
        usesPlayerDefaults ? Resources.SlideProperties_PlayerDefaultsValue : Resources.SlideProperties_CustomValue;

    /// <summary>
    /// A null or empty name shows the localized none value, so clearing a results slide reads as a
    /// change from the old name to none.
    /// </summary>
    private static string ResultsSlideText(string displayName) =>
        !string.IsNullOrEmpty(displayName) ? displayName : Resources.SlideProperties_ResultsSlideNoneValue;

    #endregion
}
