/*
 * Builds the user-facing warnings the publish flow shows about how a story's quizzes report
 * tracking, and tells whether a tracking mode other than None or Default is stored on the quiz
 * manager.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Design.Publish;
using Zaldaren.Enums;
using Zaldaren.Player;
using Resources = ElbeLia.Properties.Resources;

namespace ElbeLia.Publish;

internal static class ProjectTrackingModeDetector {
    internal static List<string> GetSelectedExpandedTrackingOptions(Story story) {
        List<string> options = new List<string>();
        // The trigger provider is disposed when the method returns, so every check that needs it
        // runs inside this block.
        using (SubmitTriggerProvider submitTriggerProvider = new SubmitTriggerProvider()) {
            IQuizManager quizManager = story.QuizManager;
            TrackingMode trackingMode = quizManager.CalculateTrackingMode(submitTriggerProvider);

            if (trackingMode == TrackingMode.None) {
                options.Add(Resources.NoTrackingOptions);
            }

            if (trackingMode.HasMultipleTrackingModesSelected()) {
                options.Add(Resources.MultipleTrackingOptionsSelected);
            }

            // This check does not depend on the tracking mode, so it can add a message even when
            // the mode is None.
            if (story.QuizManager.CalculateQuizzesWithEnabledSubmissionTriggers(submitTriggerProvider).Count() > 1) {
                options.Add(Resources.MultipleResultSlidesAreTracked);
            }

            if (trackingMode.HasFlag(TrackingMode.Slides)) {
                // Null tracking data, or a source other than these two, matches neither branch, so
                // no slides message is added.
                if (quizManager.SlidesViewedTrackingData?.TotalSlidesSource == SlidesViewedMode.SlidesInMenu) {
                    options.Add(string.Format(Resources.SlidesViewedTrackingModeSetTo, Resources.TotalSlidesInMenu));
                } else if (quizManager.SlidesViewedTrackingData?.TotalSlidesSource == SlidesViewedMode.AllSlidesInProject) {
                    // The slide count from SlideNumbers.Item1 is formatted into the project-slides
                    // phrase first, then that phrase into the outer message.
                    options.Add(string.Format(
                        Resources.SlidesViewedTrackingModeSetTo,
                        string.Format(Zaldaren.Design.Properties.Resources.SlidesInProject, quizManager.SlideNumbers.Item1)));
                }
            }

            return options;
        }
    }

    internal static bool AreAnyTrackingOptionsSelected(Story story) {
        IQuizManager quizManager = story.QuizManager;
        // Reads the stored TrackingMode instead of calling CalculateTrackingMode, so no trigger
        // provider is needed.
        TrackingMode trackingMode = quizManager.TrackingMode;
        return trackingMode != TrackingMode.None && trackingMode != TrackingMode.Default;
    }
}
