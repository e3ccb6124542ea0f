/*
 * Extension method that turns a quiz type into its localized description, Graded or Survey; any
 * other value, including an undefined cast integer, throws ArgumentOutOfRangeException without the
 * value.
 */
using System;
using Zaldaren.Enums;

namespace ElbeLia.Quiz
{
    internal static class QuizTypeInfo
    {
        public static string GetDescription(this QuizType quizType)
        {
            switch (quizType)
            {
                case QuizType.Graded:
                    return Properties.CaptureResources.Resources.QuizTypeGraded;
                case QuizType.Survey:
                    return Properties.CaptureResources.Resources.QuizTypeSurvey;
                default:
                    throw new ArgumentOutOfRangeException(nameof(quizType));
            }
        }
    }
}
