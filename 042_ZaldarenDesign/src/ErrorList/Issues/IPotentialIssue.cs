/*
 * One potential issue: its severity, code, text, the scene, slide, shape and language it concerns,
 * and its suppressed, resolved and passed state; Show hands it to the error list view model, and
 * Resolve takes a layout action type.
 */
using Zaldaren.Design.ErrorList.Actions;
using Zaldaren.Design.ErrorList.ViewModel;
using Zaldaren.Translation;

namespace Zaldaren.Design.ErrorList.Issues
{
    public interface IPotentialIssue
    {
        IssueSeverity Severity { get; }
        IssueCode Code { get; }
        string Description { get; }
        IScene Scene { get; }
        ISlideBase Slide { get; }
        IShape Shape { get; }
        ILanguage Language { get; }
        bool Suppress { get; set; }
        bool IsResolved { get; }
        string Details { get; }
        bool Passed { get; }
        void Show(IErrorListViewModel viewModel);
        void Resolve(LayoutActionType layoutActionType);
        void Unresolve();
    }
}
