using Xunit;
using Zaldaren.Design;
using Zaldaren.Design.ErrorList.Actions;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.ErrorList.Issues.Internal;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Design
{
    /// <summary>
    /// The error list's issues and their fixes, without its window and rows (WPF types): a text box
    /// whose text overflows it after translation is listed under its slide and scene, and the
    /// list's first fix (shrink text on overflow) is applied to it as the row applies it.
    /// </summary>
    [Collection(ProductContainerCollection.Name)]
    public sealed class ErrorListTests
    {
        private readonly ProductContainerFixture fixture;

        public ErrorListTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void AnOverflowingTextBoxIsListedAndFixedByShrinkingItsText()
        {
            StoryModelTests.WithStory(fixture, (file, slide) =>
            {
                var box = ShapeFactory.Create<TextBox>(slide);
                box.InternalText = "<Document><Content><Block><Span Text=\"Bienvenue dans le cours\" /></Block></Content></Document>";
                // The issue as the text box's layout check reports an overflow of a visible box.
                var issue = new ShapeIssue(box) { Code = IssueCode.TextOverflowWithAppearance, Severity = IssueSeverity.Error };
                Assert.Same(slide, issue.Slide);
                Assert.Same(slide.Scene, issue.Scene);
                Assert.False(issue.IsResolved);

                var action = new TextBoxShrinkTextLayoutAction();
                var before = action.Invoke(box);
                issue.Resolve(action.Type);

                Assert.Equal(Autofit.Shrink, box.Autofit);
                Assert.Equal(Autofit.Resize, before.Autofit);
                Assert.True(issue.IsResolved);
                Assert.True(box.IssueData.IsIssueResolved(IssueCode.TextOverflowWithAppearance));
            });
        }
    }
}
