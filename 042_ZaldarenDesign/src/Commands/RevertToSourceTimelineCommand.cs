/*
 * Reverts the display-language timing on a slide back to the source timing. ReTimeSlide receives
 * an undo group and resets each time layer context whose timing differs, then the slide's own
 * timing, then widens the painted timeline end. GetTimeLayerContexts decides which contexts
 * differ. OnUpdate reuses it, together with duration and cue-point checks, so the command is
 * enabled only when something would change.
 */
using Zaldaren.Model;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using System.Collections.Generic;
using System.Linq;
using System;
using Zaldaren.Timeline;
using Zaldaren.Timeline.Interfaces;
using Zaldaren.Translation;
using Zaldaren.Undo;
using Zaldaren.Timeline.View;

namespace Zaldaren.Design.Commands
{
    /// <summary>
    /// A command to re-sync targeted timeline to its master timeline.
    /// </summary>
    public sealed class RevertToSourceTimelineCommand : ReTimeTimelineBaseCommand
    {
        /// <inheritdoc />
        public override string Text
        {
            // In a single-language project the language slot in the text resource is filled with
            // an empty string.
            get { return string.Format(Properties.Resources.RevertToSourceTimelineCommandText, Project.IsMultiLanguageProject ? Project.Languages.PrimaryLanguage.DisplayNativeName : string.Empty); }
        }

        /// <inheritdoc />
        protected override string TransactionName
        {
            get { return Properties.Resources.RevertToSourceTimelineCommandTransactionName; }
        }

        /// <inheritdoc />
        public override string ToolTipTitle
        {
            get
            {
                // A disabled command shows the already-synced tooltip naming the primary language;
                // OnUpdate disables it, among other cases, when no timing differs from the source.
                if (!Enabled)
                {
                    return string.Format(
                        Properties.Resources.RevertToSourceTimelineCommandAlreadySyncedTooltip,
                        Project.IsMultiLanguageProject
                            ? Project.Languages.PrimaryLanguage.DisplayNativeName
                            : string.Empty);
                }
                return Properties.Resources.RevertToSourceTimelineCommandTooltip;
            }
        }

        /// <inheritdoc />
        protected override void ReTimeSlide(ISlideBase slide, IUndoGroup undoGroup)
        {
            ILanguage currentLanguage = ProjectProvider.Current.Languages.DisplayLanguage;
            foreach (ITimeLayerContext timeLayerContext in GetTimeLayerContexts(slide))
            {
                // Each context is added to the undo group before its reset, so it belongs to this
                // transaction before it changes.
                undoGroup.Add(timeLayerContext);
                timeLayerContext.ResetToSourceForLanguage(currentLanguage);
            }
            ((ITimeManagerCollectionItem)slide).ResetTimingToSourceForLanguage(currentLanguage);

            // Ensures the cue point timeline expands if their end time extends past the slide duration:
            TimelineTable.SetPaintedEndTime(false, GetSlideMinDurationForLanguage(currentLanguage, slide));
        }

        private IEnumerable<ITimeLayerContext> GetTimeLayerContexts(ISlideBase slide)
        {
            List<ITimeLayerContext> timeLayerContexts = slide.GetTimeLayerContexts().ToList() ;

            // The Where result is copied with ToList because AddRange grows the list being
            // filtered, and enumerating that list while adding to it would throw. Only one level
            // of children is expanded, since children added here are not expanded again.
            foreach (ITimeLayerContext context in timeLayerContexts.Where(context => context.HasChildren).ToList())
            {
                timeLayerContexts.AddRange(context.Children);
            }

            // Check whether start/end time is different than source language or whether the context is resizable, and as such could have different durations.
            return timeLayerContexts.Where(context => context.GetStartTimeForLanguage(null) != context.GetStartTimeForLanguage(Project.Languages.DisplayLanguage) ||
                                                      (context.CanResize && context.GetDurationForLanguage(null) != context.GetDurationForLanguage(Project.Languages.DisplayLanguage)));
        }

        /// <inheritdoc />
        protected override void OnUpdate()
        {
            base.OnUpdate();
            Visible = Project.IsMultiLanguageProject && !Project.Languages.IsDisplayingPrimaryLanguage();
            ISlideBase currentSlide = ProjectProvider.CurrentSlideBase;
            Boolean isEnabled = Visible && currentSlide != null;
            if (isEnabled && !GetTimeLayerContexts(currentSlide).Any())
            {
                ILanguage currentLanguage = Project.Languages.DisplayLanguage;
                // Example: a source total of 5000 with contexts ending no later than 6000 gives
                // slideLength 6000; a display-language total of 6000 leaves this check false, and
                // the cue points are checked next.
                int slideLength = Math.Max(currentSlide.GetTotalDurationForLanguage(null), GetSlideMinDurationForLanguage(null, currentSlide));
                isEnabled = currentSlide.GetTotalDurationForLanguage(currentLanguage) != slideLength;
                if (!isEnabled && currentSlide is ITimeManagerController timeManagerController)
                {
                    // Cue point timelines are children of the timeline manager, therefore also check there.
                    isEnabled = timeManagerController.GetAllTimelineCuePoints()
                                                     .Any(cuePoint => cuePoint.GetTimeForLanguage(null) != cuePoint.GetTimeForLanguage(currentLanguage));
                }
            }
            Enabled = isEnabled;
        }

        private int GetSlideMinDurationForLanguage(ILanguage language, ISlideBase slide)
        {
            // Resizable contexts use the null-language end time and the others use the given
            // language. Prepend(0) makes a slide without contexts yield 0 rather than Max throwing
            // on an empty sequence. Only top-level contexts are read, without the children that
            // GetTimeLayerContexts adds.
            return slide.GetTimeLayerContexts().Select(context => context.GetEndTimeForLanguage(context.CanResize ? null : language)).Prepend(0).Max();
        }
    }
}
