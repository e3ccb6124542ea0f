using System.Drawing;
using ElbeLia.Slides;
using Xunit;
using Zaldaren.Design.Document;

namespace Zaldaren.Tests.Authoring
{
    public sealed class RecordingSlideTests
    {
        // A slide made from a recording keeps its recording data ("recProps": state, create size,
        // background frame) when the story is saved and read again.
        [Fact]
        public void ARecordingSlidesRecordingDataIsReadBackFromItsElement()
        {
            var slide = new exRecordingSlide { State = 3, CreateSize = new Size(800, 600) };
            var saved = slide.CreateXElement(new EmptyWriter());
            Assert.Equal(exRecordingSlide.LocalName, saved.Name.LocalName);

            using (var context = new EmptyStreamingContext())
            {
                var read = new exRecordingSlide(saved, context);
                Assert.Equal(3, read.State);
                Assert.Equal(new Size(800, 600), read.CreateSize);
                Assert.Equal(-1, read.BackgroundImageFrame);
            }
        }
    }
}
