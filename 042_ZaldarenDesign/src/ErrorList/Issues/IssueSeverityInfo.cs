/*
 * Maps each IssueSeverity value (Message, Warning or Error) to its localized display string; any
 * other value throws ArgumentOutOfRangeException.
 */
using System;

namespace Zaldaren.Design.ErrorList.Issues;

using Resources = Zaldaren.Design.Properties.Resources;
static class IssueSeverityInfo
{
    public static string GetDescription(this IssueSeverity issueSeverity)
    {
        return issueSeverity switch
        {
            IssueSeverity.Message => Resources.IssueSeverityMessage,
            IssueSeverity.Warning => Resources.IssueSeverityWarning,
            IssueSeverity.Error => Resources.IssueSeverityError,
            _ => throw new ArgumentOutOfRangeException(nameof(issueSeverity), issueSeverity, null)
        };
    }
}
