/*
 * Defines string constants for slide roles (content, feedback, blank, empty) and for feedback
 * layout roles, plus a shared list holding all five feedback layout role names.
 */
using System.Collections.Generic;

namespace Zaldaren.DataModel.Design.Slides
{
    public static class CommonRole
    {
        public const string Content = "Content";
        public const string Feedback = "Feedback";
        public const string Blank = "Blank";
        public const string EmptyString = "";


        public static class FeedbackLayoutRole
        {

            public const string Correct = "Correct";
            public const string Incorrect = "Incorrect";
            public const string TryAgain = "TryAgain";
            public const string Review = "Review";
            public const string ThankYou = "ThankYou";

        }

        /// <summary>
        /// Lists Review after ThankYou, unlike the declaration order above; readonly fixes only the
        /// reference, so callers can still change the list's contents.
        /// </summary>
        public static readonly List<string> FeedbackLayoutRoles = new List<string>
        {
            FeedbackLayoutRole.Correct,
            FeedbackLayoutRole.Incorrect,
            FeedbackLayoutRole.TryAgain,
            FeedbackLayoutRole.ThankYou,
            FeedbackLayoutRole.Review
        };
    }
}
