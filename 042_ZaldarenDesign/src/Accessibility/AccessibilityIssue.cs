/*
 * Describes one accessibility check result tied to a project node, and lets its suppressed state
 * be read or changed through the issue data of that node. The constructor takes the scene, slide
 * and shape from the node it is given. The private IssueData property picks the most specific of
 * these, falling back to the current project, and both Suppress and UnsuppressIfPassed read and
 * write through it. A check that passed has its suppression cleared as soon as the issue is built.
 */
using Zaldaren.Design.ErrorList.Actions;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.ProjectVisitor;
using Zaldaren.Translation;

namespace Zaldaren.Design.Accessibility
{
    public record AccessibilityIssue : IAccessibilityIssue
    {
        public string ShortName { get; }

        public IssueSeverity Severity { get; }

        public string Description { get; }

        public IScene Scene { get; }

        public ISlideBase Slide { get; }

        public IShape Shape { get; }

        public string Details { get; }

        public IssueCode Code { get; }

        public bool Passed { get; }

        /// <summary>
        /// Picks the issue data of the shape first, then the slide, then the scene, then the
        /// current project. For a shape issue, suppression is therefore stored on the shape and not
        /// on its slide or scene.
        /// </summary>
        private IssueData IssueData
        {   get
            {
                return Shape != null ? (Shape as IIssueProvider).IssueData :
                       Slide != null ? (Slide as IIssueProvider).IssueData :
                       Scene != null ? (Scene as IIssueProvider).IssueData :
                       (ProjectProvider.Current as IIssueProvider)?.IssueData;
            }
        }

        public ILanguage Language => null;

        public bool Suppress
        {
            // With no issue data anywhere in the chain, the issue reads as not suppressed. Setting
            // the value then has no effect.
            get => IssueData?.IsIssueSuppressed(Code) ?? false;
            set
            {
                if (value)
                {
                    IssueData?.SuppressIssue(Code);
                }
                else
                {
                    IssueData?.UnsuppressIssue(Code);
                }
            }
        }

        public bool IsResolved => false;

        public AccessibilityIssue(
            string shortName,
            IssueSeverity severity,
            string description,
            string details,
            IssueCode code,
            bool passed,
            IProjectNode node)
        {
            ShortName = shortName;
            Severity = severity;
            Description = description;
            Details = details;
            Code = code;
            Passed = passed;

            // The order of these checks matters because later matches overwrite earlier ones. A
            // shape sets all three fields, and a slide sets two. If the node is none of these
            // types, all three stay null and IssueData uses the project.
            if (node is IScene scene)
            {
                Scene = scene;
            }

            if (node is ISlide slide)
            {
                Slide = slide;
                Scene = slide.Scene;
            }

            if (node is IShape shape)
            {
                Shape = shape;
                Slide = shape.Slide;
                // A shape's slide may not be an ISlide, so the scene is then taken from the Slides
                // collection of that slide.
                Scene = (Slide as ISlide)?.Scene ?? Slide?.Slides?.Scene;
            }

            // Runs after Code and Passed are set, because it needs both.
            UnsuppressIfPassed();
        }

        public void Show(ErrorList.ViewModel.IErrorListViewModel viewModel)
        {
        }

        public void Resolve(LayoutActionType layoutActionType)
        {
        }

        public void Unresolve()
        {
        }

        public void UnsuppressIfPassed()
        {
            if (Passed)
            {
                IssueData?.UnsuppressIssue(Code);
            }
        }
    }
}
