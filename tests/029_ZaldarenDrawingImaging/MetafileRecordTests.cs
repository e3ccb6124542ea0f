using System.Drawing;
using System.IO;
using System.Linq;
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

        // EmfPlusPointR coordinates are 7-bit signed integers in one byte, or 15-bit ones in two
        // bytes, high byte first, marked by its top bit; each point is relative to the one before.
        [Fact]
        public void PathObjectReadsRelativePoints()
        {
            var path = new EmfPlusPathRecord(Data(w =>
            {
                w.Write(0xDBC01002u); w.Write(3u); w.Write((uint)EmfPlusPathPointFlags.UsesPointR);
                w.Write(new byte[] { 0x0A, 0x14, 0x7B, 0x81, 0x2C, 0x00, 0xFC, 0x18 }); // (10,20), (-5,300), (0,-1000)
                w.Write(new byte[] { 0, 1, 1 });
            }));

            Assert.Equal(new[] { new PointF(10, 20), new PointF(5, 320), new PointF(5, -680) }, path.PathPoints);
            Assert.Equal(new[] { 0, 1, 1 }, path.PathPointTypes.Select(t => (int)t.Type));
        }

        // Object record flags: bit 15 continues the object in the next record, bits 8-14 give its
        // type, the low bits its id.
        [Fact]
        public void ObjectFlagsReadTheContinuationBitApartFromTheType()
        {
            var continued = new EmfPlusObjectFlags(0x8000 | (3 << 8) | 5);
            Assert.True(continued.IsMultiRecordObject);
            Assert.Equal(EmfPlusObjectType.Path, continued.ObjectType);
            Assert.Equal(5, continued.ObjectId);
            Assert.False(new EmfPlusObjectFlags((3 << 8) | 5).IsMultiRecordObject);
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
