/*
 * Builds accessibility checkers for storyline slides, pairing issue metadata with a predicate that
 * is true when a slide's advance mode is Automatically, and exposes them as a list.
 */
using System.Collections.Generic;
using Zaldaren.Design.Accessibility.Checkers;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Enums;
using ElbeLia.Slides;

namespace ElbeLia.Accessibility
{
    internal class AccessibilityCheckers
    {
        public static class SlideCheckers
        {
            /// <summary>
            /// Expression-bodied, so each read builds a new checker instead of returning a shared
            /// one.
            /// </summary>
            public static AccessibilityChecker<IStorylineSlideBase> SlideAdvancesAutomatically => new AccessibilityChecker<IStorylineSlideBase>(
                new AccessibilityIssueMetadata("slide-advances-automatically", IssueCode.A11yIssueSlideAdvancesAutomatically),
                slide => slide.AdvanceMode == AdvanceMode.Automatically);

            /// <summary>
            /// Also rebuilt on every read, holding one freshly built checker.
            /// </summary>
            public static IEnumerable<AccessibilityChecker<IStorylineSlideBase>> StorylineSlideCheckers => new[]
            {
                SlideAdvancesAutomatically
            };
        }

        public AccessibilityCheckers()
        {
        }
    }
}
