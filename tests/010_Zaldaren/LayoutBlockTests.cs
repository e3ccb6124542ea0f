using System.Drawing;
using Autofac;
using Xunit;
using Zaldaren.Enums;
using Zaldaren.Text;
using Zaldaren.Text.Forms;

namespace Zaldaren.Tests.TextPlatform
{
    /// <summary>
    /// Where the GDI text engine (010) puts the caret of a text pane's text, as the pane draws it.
    /// </summary>
    public sealed class LayoutBlockTests
    {
        [Fact]
        public void TheCaretAfterTheLastCharacterOfAWrappedParagraphStandsOnItsLastLine()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<Zaldaren.Text.Forms.Module>();
            using var container = builder.Build();

            RectangleF start = default, end = default;
            WindowsFormsThread.Context.Send(_ =>
            {
                using var pane = new CaretPane { LayoutBounds = new Rectangle(0, 0, 120, 600), VerticalAlignment = VerticalAlign.Top, Wrap = true };
                pane.Text = "The quick brown fox jumps over the lazy dog";
                pane.UpdateLayout();
                start = pane.CaretLayout(0);
                end = pane.CaretLayout(pane.Text.Length);
            }, null);

            Assert.True(end.Y > start.Y, $"caret at the end: {end}, at the start: {start}");
        }

        private sealed class CaretPane : TextPane
        {
            public RectangleF CaretLayout(int characterIndex) => layout.GetCaretLayout(new Caret(characterIndex, 0));
        }
    }
}
