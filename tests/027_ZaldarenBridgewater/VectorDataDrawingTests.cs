using System.Drawing;
using System.Linq;
using Xunit;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.Data.Commands;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;

namespace Zaldaren.Tests.Bridgewater
{
    public class VectorDataDrawingTests
    {
        // DrawLines, DrawEllipse and DrawRectangle carry WPF geometry for their JSON form, which
        // Mono can't load, so the drawing is checked through the commands that run here.
        [Fact]
        public void FilledStrokedShapeIsWrittenAsItsCommandsWithItsFillAndBounds()
        {
            var vectorData = new bwVectorData();
            vectorData.CreateShape(true);
            vectorData.StartSolidFill(Color.FromArgb(128, 255, 0, 0));
            vectorData.SetLineStyle(3, Color.Black);
            vectorData.DrawLine(new PointF(110, 70), new PointF(10, 20));
            vectorData.DrawLine(10, 20, 60, 90.5f);
            vectorData.ClosePath();
            vectorData.EndFill();

            Assert.Equal(
                new[] { typeof(CreateShape), typeof(StartSolidFill), typeof(SetLineStyle), typeof(DrawLine), typeof(DrawLine), typeof(ClosePath), typeof(EndFill) },
                vectorData.Commands.Select(c => c.GetType()));
            var fill = (StartSolidFill)vectorData.Commands[1];
            Assert.Equal((0xFF0000, 50), (fill.Color, fill.Alpha));
            Assert.Equal(string.Concat(vectorData.Commands.Select(c => c.ToString())), vectorData.Path);
            Assert.StartsWith("01", vectorData.Path);
            Assert.EndsWith("3E", vectorData.Path);
            Assert.Equal((10, 20, 110, 91, 3), (vectorData.Left, vectorData.Top, vectorData.Right, vectorData.Bottom, vectorData.MaxLineWidth));
        }

        [Fact]
        public void TextWritesThreeDigitWordIndexesOnceAnIndexNeedsThem()
        {
            var text = new DrawText { FontId = "f" };
            text.AddWordIndex(5000);

            // One word index ("001"), written with three digits ("3").
            Assert.Contains("0013", text.ToString());
        }

        [Fact]
        public void TextSharingAPathIsWrittenOnceAndStillFoundByEachLink()
        {
            var vectorText = new bwVectorData();
            vectorText.DrawLine(0, 0, 10, 10);
            var shape = new bwVectorShape();
            var first = shape.AddTextData("a", null, (id, link, unit) => new bwTextData(id, link, unit) { VectorText = vectorText });
            shape.AddTextData("b", null, (id, link, unit) => new bwTextData(id, link, unit) { VectorText = vectorText });

            Assert.True(shape.ShouldSerializeTextLib());
            Assert.Single(shape.TextLib);
            Assert.Equal(first.Id, shape.GetTextId("b"));
        }
    }
}
