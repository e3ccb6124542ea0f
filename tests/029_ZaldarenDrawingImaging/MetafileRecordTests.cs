using System.Drawing;
using System.IO;
using Xunit;
using Zaldaren.Drawing.Imaging.Shapes.Records;

namespace Zaldaren.Tests.DrawingImaging
{
    public class MetafileRecordTests
    {
        // An EmfPlusFillRects record's data is a brush (an ARGB colour when flag 0x8000 is set,
        // else a brush id), a count, then that many rectangles: 16-bit when flag 0x4000 is set,
        // else 32-bit floats.
        [Fact]
        public void FillRectsReadsAColourAndCompressedRectanglesOrABrushIdAndFloatRectangles()
        {
            var compressed = Data(w =>
            {
                w.Write(new byte[] { 0x30, 0x20, 0x10, 0xFF }); // blue, green, red, alpha
                w.Write(2u);
                foreach (short v in new short[] { 1, 2, 3, 4, -5, 6, 70, 80 })
                    w.Write(v);
            });
            var colourRecord = new EmfPlusFillRectsRecord(0x8000 | 0x4000, compressed);

            Assert.Equal(Color.FromArgb(0xFF, 0x10, 0x20, 0x30), colourRecord.BrushColor);
            Assert.Equal(new[] { new RectangleF(1, 2, 3, 4), new RectangleF(-5, 6, 70, 80) }, colourRecord.Rects);

            var floats = Data(w =>
            {
                w.Write(7u);
                w.Write(1u);
                foreach (var v in new[] { 1.5f, 2.5f, 10f, 20f })
                    w.Write(v);
            });
            var brushRecord = new EmfPlusFillRectsRecord(0, floats);

            Assert.Equal(7u, brushRecord.BrushId);
            Assert.Equal(new[] { new RectangleF(1.5f, 2.5f, 10f, 20f) }, brushRecord.Rects);
            Assert.Same(floats, brushRecord.GetRecordData().Data);
        }

        private static byte[] Data(System.Action<BinaryWriter> write)
        {
            using var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
                write(writer);
            return stream.ToArray();
        }
    }
}
