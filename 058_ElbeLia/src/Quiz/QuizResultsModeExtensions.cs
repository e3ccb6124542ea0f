/*
 * Maps each quiz results mode to its localized label from the shared resources; Questions and
 * ResultsSlides each get a label, and any other value throws ArgumentOutOfRangeException carrying
 * the value.
 */
using System;
using Zaldaren.Enums;
using ElbeLia.Shared.Properties;

namespace ElbeLia.Quiz
{
    public static class QuizResultsModeExtensions
    {
        public static string ToDisplayString(this QuizResultsMode mode)
        {
            switch (mode)
            {
                case QuizResultsMode.Questions:
                    return Resources.Questions;
                case QuizResultsMode.ResultsSlides:
                    return Resources.InsertSlideGroupsResultSlides;
                default:
                    throw new ArgumentOutOfRangeException(nameof(mode), mode, null);
            }
        }
    }
}
