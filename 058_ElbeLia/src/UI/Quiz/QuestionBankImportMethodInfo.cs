/*
 * Maps each QuestionBankImportMethod value to its localized display text for copying or moving
 * slides. Any value without a case throws ArgumentOutOfRangeException, so each new enum member
 * needs its own entry here.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System;
using ElbeLia.Properties;

namespace ElbeLia.UI.Quiz
{
    static class QuestionBankImportMethodInfo
    {
        public static string GetDescription(this QuestionBankImportMethod questionBankImportMethod)
        {
            switch (questionBankImportMethod)
            {
                case QuestionBankImportMethod.Copy:
                    return CaptureResources.Resources.QuestionBankImportMethodCopy;
                case QuestionBankImportMethod.Move:
                    return CaptureResources.Resources.QuestionBankImportMethodMove;
                default:
                    throw new ArgumentOutOfRangeException(nameof(questionBankImportMethod));
            }
        }
    }
}
