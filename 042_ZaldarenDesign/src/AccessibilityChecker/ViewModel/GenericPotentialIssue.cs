/*
 * An issue known only by its code: severity, description and details all derive from the code, and
 * it never refers to a scene, slide, shape or language. It always reports as not passed.
 */
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.ErrorList.ViewModel;
using Zaldaren.Translation;

namespace Zaldaren.Design.AccessibilityChecker.ViewModel;

internal sealed class GenericPotentialIssue : IPotentialIssue
{
    public IssueCode Code { get; }
    public IssueSeverity Severity => Code.Severity();
    public string Description => Code.Description();
    public IScene? Scene => null;
    public ISlideBase? Slide => null;
    public IShape? Shape => null;
    public ILanguage? Language => null;
    public string Details => Code.Details();
    public bool Passed => false;
    public bool Suppress { get; set; }

    public GenericPotentialIssue(IssueCode issueCode)
    {
        Code = issueCode;
    }

    /// <summary>
    /// There is no slide or shape to navigate to, so showing the issue does nothing.
    /// </summary>
    public void Show(IErrorListViewModel viewModel)
    {
    }
}
