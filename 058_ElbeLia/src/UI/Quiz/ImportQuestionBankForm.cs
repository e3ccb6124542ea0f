/*
 * Defines question bank import choices: source (story or question banks) and method (copy or
 * move), each with localizable descriptions.
 */
using Zaldaren.Attributes;

namespace ElbeLia.UI.Quiz
{
    [LocalizableDescription(typeof(QuestionBankImportFromInfo))]
    public enum QuestionBankImportFrom
    {
        Story,
        QuestionBanks
    }
    [LocalizableDescription(typeof(QuestionBankImportMethodInfo))]
    public enum QuestionBankImportMethod
    {
        Copy,
        Move
    }
}
