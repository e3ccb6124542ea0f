/*
 * Abstract base for an error-list issue: subclasses supply where the issue lives and how it is
 * shown, resolved and unresolved, while this class holds severity, code, language, suppression
 * flag and details.
 */
using Zaldaren.Design.ErrorList.ViewModel;
using Zaldaren.Design.ErrorList.Actions;
using Zaldaren.Translation;
namespace Zaldaren.Design.ErrorList.Issues.Internal;

public abstract class PotentialIssue : IPotentialIssue
{
    public abstract bool IsResolved { get; }

    public abstract void Show(IErrorListViewModel viewModel);

    public abstract void Resolve(LayoutActionType layoutActionType);

    public abstract void Unresolve();

    public IssueSeverity Severity { get; set; }

    public IssueCode Code { get; set; }

    private string dto;

    public string Description
    {
        // A description set through the setter wins; while it is null, the text is built each time
        // from the attribute found for Code, so it follows later Code changes.
        get { return dto ?? IssueCodeAttribute.GetIssueCode(Code).GetDescription(this); }
        set { dto = value; }
    }

    public virtual IScene Scene { get; }

    public virtual ISlideBase Slide { get; }

    public virtual IShape Shape { get; }

    public ILanguage Language { get; set; }

    public bool Suppress { get; set; }

    public string Details { get; set; }

    public bool Passed { get; }
}
