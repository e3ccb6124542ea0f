/*
 * Issue severity with localized descriptions: Message 0, Warning 1, Error 2.
 */
using Zaldaren.Attributes;
using Zaldaren.Translation;

namespace Zaldaren.Design.ErrorList.Issues
{
    [LocalizableDescription(typeof(IssueSeverityInfo))]
    public enum IssueSeverity
    {
        Message,
        Warning,
        Error
    }
}
