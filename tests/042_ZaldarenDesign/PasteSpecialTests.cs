using System.Drawing;
using System.Linq;
using Xunit;
using Zaldaren.Design;
using Zaldaren.Model;
using Zaldaren.Tests.Foundation;

namespace Zaldaren.Tests.Design
{
    [Collection(ProductContainerCollection.Name)]
    public sealed class PasteSpecialTests
    {
        private readonly ProductContainerFixture fixture;

        public PasteSpecialTests(ProductContainerFixture fixture)
        {
            this.fixture = fixture;
        }

        // What the paste special command does with the choices of its dialog (a WPF window, not run
        // here): a copied shape pasted keeping its start time starts where the source did; pasted
        // without it, at the timeline's current time.
        [Fact]
        public void KeepingTheSourceStartTimePastesTheShapeAtItsStartTime()
        {
            CommandTests.InStory(fixture, (file, window) =>
            {
                var slide = file.Story.Scenes.SelectMany(s => s.Slides).Single();
                var source = CommandTests.AddPicture(slide, new RectangleF(50, 50, 80, 40));
                source.StartTime = 2000;
                Assert.Equal(2000, source.StartTime);
                source.SelectOnly(ShapeSelectionReason.Added);
                slide.Shapes.Copy();

                file.Story.PasteTo(slide, PasteFormatting.KeepSourceFormatting, new ShapePasteSpecialOptions { KeepSourceStartTime = true });
                var kept = Assert.Single(slide.Shapes.Where(shape => shape != source));
                Assert.Equal(2000, kept.StartTime);

                file.Story.PasteTo(slide, PasteFormatting.KeepSourceFormatting, new ShapePasteSpecialOptions { KeepSourceStartTime = false });
                var moved = Assert.Single(slide.Shapes.Where(shape => shape != source && shape != kept));
                Assert.Equal(0, moved.StartTime);
            });
        }
    }
}
