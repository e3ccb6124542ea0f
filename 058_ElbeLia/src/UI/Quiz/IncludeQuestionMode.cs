/*
 * Three question include choices, each with a localizable description.
 */
using Zaldaren.Attributes;

namespace ElbeLia.UI.Quiz
{
    [LocalizableDescription(typeof(IncludeQuestionModeInfo))]
    public enum IncludeQuestionMode
    {
        yes,
        no,
        always
    }
}
