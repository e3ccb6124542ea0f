/*
 * Maps each QuestionBankImportFrom value to its localized display text, story or question banks.
 * Any other value throws ArgumentOutOfRangeException naming the argument, so a new enum member
 * needs a case here.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System;
using ElbeLia.Properties;

namespace ElbeLia.UI.Quiz
{
    static class QuestionBankImportFromInfo
    {
        public static string GetDescription(this QuestionBankImportFrom questionBankImportFrom)
        {
            switch (questionBankImportFrom)
            {
                case QuestionBankImportFrom.Story:
                    return CaptureResources.Resources.Story;
                case QuestionBankImportFrom.QuestionBanks:
                    return CaptureResources.Resources.QuestionBanks;
                default:
                    throw new ArgumentOutOfRangeException(nameof(questionBankImportFrom));
            }
        }
    }
}
