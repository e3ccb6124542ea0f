using System.Drawing;
using Autofac;
using Xunit;
using Zaldaren.Enums;
using Zaldaren.Text.Forms;

namespace Zaldaren.Tests.TextForms
{
    /// <summary>
    /// A text box's text as the editor's pane lays it out (042's TextEditor makes the pane): the text module the
    /// program's container registers puts the GDI text engine (010) in Instances, and the pane
    /// wraps the text into its width and paints it through that engine.
    /// </summary>
    public sealed class TextEngineTests
    {
        [Fact]
        public void TheRegisteredEngineWrapsAndPaintsATextPanesText()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<Zaldaren.Text.Forms.Module>();
            using var container = builder.Build();
            Assert.NotNull(Zaldaren.Text.Forms.Instances.TextRenderingEngine);

            RectangleF occupied = default;
            var inkLeft = int.MaxValue;
            var inkRight = -1;
            WindowsFormsThread.Context.Send(_ =>
            {
                using var pane = new TextPane { LayoutBounds = new Rectangle(0, 0, 400, 600), VerticalAlignment = VerticalAlign.Top, Wrap = true };
                pane.Text = "The quick brown fox jumps over the lazy dog";
                pane.UpdateLayout();
                occupied = pane.Occupied;
                using var bitmap = new Bitmap(400, 600);
                using (var graphics = Graphics.FromImage(bitmap))
                {
                    graphics.Clear(Color.White);
                    var hdc = graphics.GetHdc();
                    pane.Draw(hdc);
                    graphics.ReleaseHdc(hdc);
                }
                for (var x = 0; x < bitmap.Width; x++)
                    for (var y = 0; y < bitmap.Height; y++)
                        if (bitmap.GetPixel(x, y).GetBrightness() < 0.5f)
                        {
                            inkLeft = System.Math.Min(inkLeft, x);
                            inkRight = System.Math.Max(inkRight, x);
                        }
            }, null);

            Assert.InRange(occupied.Width, 200, 400);
            Assert.InRange(occupied.Height, 150, 600);
            Assert.InRange(inkLeft, 0, 20);
            Assert.InRange(inkRight, 200, 399);
        }

        [Fact]
        public void ThePublishRecordsTheTextsRunsThroughTheRegisteredEngine()
        {
            var builder = new ContainerBuilder();
            builder.RegisterModule<Zaldaren.Text.Forms.Module>();
            using var container = builder.Build();

            var records = new Zaldaren.Drawing.Imaging.Text.Records.TextRecords();
            WindowsFormsThread.Context.Send(_ =>
            {
                using var pane = new TextPane { LayoutBounds = new Rectangle(0, 0, 400, 600), VerticalAlignment = VerticalAlign.Top, Wrap = true };
                pane.Text = "The quick brown fox";
                pane.ProvideText(records);
            }, null);

            Assert.Equal("The quick brown fox", string.Concat(System.Linq.Enumerable.Select(records.TextElements, e => new string(e.CodePoints))).TrimEnd());
            Assert.Single(records.FontRecords);
            Assert.All(records.TextElements, e => Assert.Contains(e.FontKey, records.FontRecords.Keys));
        }
    }
}
