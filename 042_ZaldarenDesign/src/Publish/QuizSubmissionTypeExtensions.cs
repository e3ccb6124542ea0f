using System;
using System.Drawing;
using Zaldaren.Resources;

namespace Zaldaren.Design.Publish
{
    public static class QuizSubmissionTypeExtensions
    {
        /// <summary>
        /// A quiz's result is tracked unless it is a knowledge check (no trigger submits it and no
        /// combined result counts it).
        /// </summary>
        public static bool IsTracked(this QuizSubmissionType submissionType) => submissionType != QuizSubmissionType.KnowledgeCheck;

        /// <summary>
        /// The name of the submission type as a menu item shows it.
        /// </summary>
        public static string ToDisplayString(this QuizSubmissionType submissionType)
        {
            return submissionType switch
            {
                QuizSubmissionType.PreCheck => Properties.Resources.PreCheck,
                QuizSubmissionType.KnowledgeCheck => Properties.Resources.KnowledgeCheck,
                QuizSubmissionType.FinalAssessment => Properties.Resources.FinalAssessment,
                QuizSubmissionType.Custom => Properties.Resources.Custom,
                QuizSubmissionType.Combined => Properties.Resources.Combined,
                _ => throw new ArgumentOutOfRangeException(nameof(submissionType), submissionType, null)
            };
        }

        /// <summary>
        /// The name split over two lines, as a large ribbon button shows it.
        /// </summary>
        public static string ToButtonDisplayString(this QuizSubmissionType submissionType)
        {
            return submissionType switch
            {
                QuizSubmissionType.PreCheck => Properties.Resources.PreCheckNewLine,
                QuizSubmissionType.KnowledgeCheck => Properties.Resources.KnowledgeCheckNewLine,
                QuizSubmissionType.FinalAssessment => Properties.Resources.FinalAssessmentNewLine,
                QuizSubmissionType.Custom => Properties.Resources.CustomNewLine,
                QuizSubmissionType.Combined => Properties.Resources.CombinedNewLine,
                _ => throw new ArgumentOutOfRangeException(nameof(submissionType), submissionType, null)
            };
        }

        public static string ToToolTip(this QuizSubmissionType submissionType)
        {
            return submissionType switch
            {
                QuizSubmissionType.PreCheck => Properties.Resources.PreCheckToolTip,
                QuizSubmissionType.KnowledgeCheck => Properties.Resources.KnowledgeCheckToolTip,
                QuizSubmissionType.FinalAssessment => Properties.Resources.FinalAssessmentToolTip,
                QuizSubmissionType.Custom => Properties.Resources.CustomToolTip,
                QuizSubmissionType.Combined => Properties.Resources.CombinedToolTip,
                _ => throw new ArgumentOutOfRangeException(nameof(submissionType), submissionType, null)
            };
        }

        /// <summary>
        /// The menu icon; a custom or combined quiz has none (null), and the caller shows its own.
        /// </summary>
        public static Image ToIcon(this QuizSubmissionType submissionType)
        {
            return submissionType switch
            {
                QuizSubmissionType.PreCheck => StockResources.GetSharedImage(StockImages.PreCheck24x24),
                QuizSubmissionType.KnowledgeCheck => StockResources.GetSharedImage(StockImages.KnowledgeCheck24x24),
                QuizSubmissionType.FinalAssessment => StockResources.GetSharedImage(StockImages.FinalAssessment24x24),
                _ => null
            };
        }

        /// <summary>
        /// The large ribbon button icon; null for a custom or combined quiz, as for ToIcon.
        /// </summary>
        public static Image ToLargeIcon(this QuizSubmissionType submissionType)
        {
            return submissionType switch
            {
                QuizSubmissionType.PreCheck => StockResources.GetSharedImage(StockImages.PreCheck32x32),
                QuizSubmissionType.KnowledgeCheck => StockResources.GetSharedImage(StockImages.KnowledgeCheck32x32),
                QuizSubmissionType.FinalAssessment => StockResources.GetSharedImage(StockImages.FinalAssessment32x32),
                _ => null
            };
        }
    }
}
