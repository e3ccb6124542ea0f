/*
 * Holds one accessibility check's short name and issue code; severity, description and details are
 * read from that code on each access, and Passed starts false.
 */
using Zaldaren.Design.ErrorList.Issues;
using Only = Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.Accessibility.Checkers;

public class AccessibilityIssueMetadata(string shortName, IssueCode code)
{
    public string ShortName { get; set; } = shortName;

    public IssueSeverity Severity => Code.Severity();
    
    public string Description => Code.Description();
    
    public string Details => Code.Details();
    
    public IssueCode Code { get; } = code;

    public bool Passed { get; set; } = false;
}
