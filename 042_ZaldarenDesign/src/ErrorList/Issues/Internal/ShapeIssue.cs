/*
 * Binds an issue to one shape: Slide and Scene are derived from that shape, and the resolve state
 * is read from and written to the IssueData that the shape exposes.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Design.ErrorList.ViewModel;
using Zaldaren.Design.ErrorList.Actions;
namespace Zaldaren.Design.ErrorList.Issues.Internal;

public sealed class ShapeIssue(IShape shape) : PotentialIssue
{
    public override IScene Scene => Slide.RootSlide.Scene;

    public override ISlideBase Slide => Shape.Slide;

    public override IShape Shape { get; } = shape;

    /// <summary>
    /// A null Shape gives null here, making Resolve and Unresolve do nothing and IsResolved false;
    /// a non-null shape must implement IIssueProvider, or the cast throws.
    /// </summary>
    private IssueData IssueData => ((IIssueProvider)Shape)?.IssueData;

    public override void Show(IErrorListViewModel viewModel)
    {
        using (new WaitCursor())
        {
            ProjectNavigator.ShowShape(Shape, true);
        }
    }

    public override bool IsResolved => IssueData?.IsIssueResolved(Code) ?? false;

    public override void Resolve(LayoutActionType layoutActionType)
    {
        IssueData?.ResolveIssue(Code, layoutActionType);
    }

    public override void Unresolve()
    {
        IssueData?.UnresolveIssue(Code);
    }
}
