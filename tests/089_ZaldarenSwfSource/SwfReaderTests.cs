using System.IO;
using System.Linq;
using Xunit;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.Tags;
using Zaldaren.SwfSource.Tags.Actions;
using Zaldaren.SwfSource.Tags.Control;
using Zaldaren.SwfSource.Tags.Display;
using Zaldaren.SwfSource.Tags.Shapes;

namespace Zaldaren.Tests.SwfSource
{
    public class SwfReaderTests
    {
        [Fact]
        public void MovieReadAndWrittenBackIsByteEqual()
        {
            var movie = SwfTestMovies.SquareMovie("square", System.Drawing.Color.Red);

            var tags = SwfTestMovies.ReadTags(movie, out var header);
            var written = SwfTestMovies.Write(tags);

            Assert.Equal(new System.Drawing.Rectangle(0, 0, 8000, 6000), header.FrameSize);
            Assert.Equal(new[] { typeof(SetBackgroundColor), typeof(DefineShape3), typeof(ExportAssets), typeof(PlaceObject2), typeof(DoAction), typeof(ShowFrame), typeof(End) },
                tags.Select(t => t.GetType()).ToArray());
            Assert.Equal(movie, written);
        }

        [Fact]
        public void CompressedMovieReadsLikeTheUncompressedOne()
        {
            var plain = SwfTestMovies.ReadTags(SwfTestMovies.SquareMovie("a", System.Drawing.Color.Blue), out _);
            var tags = SwfTestMovies.ReadTags(SwfTestMovies.SquareMovie("a", System.Drawing.Color.Blue, compressed: true), out var header);

            Assert.True(header.Compressed);
            Assert.Equal(SwfTestMovies.Write(plain), SwfTestMovies.Write(tags));
        }

        [Fact]
        public void ActionsAreReadAsRecordsUpToTheEndAction()
        {
            var tags = SwfTestMovies.ReadTags(SwfTestMovies.SquareMovie("a", System.Drawing.Color.Blue), out _);
            var actions = tags.OfType<DoAction>().Single().Actions.Cast<ActionRecord>().ToArray();

            Assert.Equal(new[] { ActionCode.Push, ActionCode.SetVariable, ActionCode.Stop }, actions.Select(a => a.Code).ToArray());
            // Push: string type, "done\0", boolean type, true.
            Assert.Equal(new byte[] { 0, (byte)'d', (byte)'o', (byte)'n', (byte)'e', 0, 5, 1 }, ((ComplexActionRecord)actions[0]).Data);
        }

        [Fact]
        public void LongContentGetsTheLongTagHeader()
        {
            var label = new LabelFrame(new string('x', 80));
            using var stream = new MemoryStream();
            var writer = new BitStreamWriter(stream);
            writer.Write(label);
            writer.Flush();
            var bytes = stream.ToArray();

            // Code 43 with the 0x3F marker, then the 32-bit length.
            Assert.Equal((43 << 6) | 0x3F, bytes[0] | (bytes[1] << 8));
            Assert.Equal(bytes.Length - 6, bytes[2] | (bytes[3] << 8));
        }

        [Fact]
        public void ByteCodeGeneratorOffsetsCountHeadersAndContent()
        {
            var doAction = new DoAction();
            var generator = doAction.GetActionBuilder().GetByteCodeGenerator();
            var marker = generator.BeginOffset();
            generator.Emit(ActionCode.Stop);
            generator.Emit(ActionCode.GotoFrame, (ushort)3);
            generator.EndOffset(marker);

            // Stop is one byte; GotoFrame is three header bytes and a two-byte frame number.
            Assert.Equal(6, marker.GetOffset());
        }

        [Fact]
        public void ColourTransformWithOnlyAnAddPartReadsBackAsWritten()
        {
            var transform = new ColorTransform { Add = TransformColor.FromArgb(-10, 20, 30) };
            using var stream = new MemoryStream();
            var writer = new BitStreamWriter(stream);
            writer.Write(transform);
            writer.Flush();
            stream.WriteByte(0x7A);

            stream.Position = 0;
            var reader = new BitStreamReader(stream);
            var read = new ColorTransform();
            reader.Read(read);

            Assert.Equal(transform.Add, read.Add);
            Assert.True(read.Multiply.IsEmpty);
            Assert.Equal(0x7A, reader.ReadByte());
        }

        [Fact]
        public void EmptyNullTerminatedStringLeavesTheNextStringInPlace()
        {
            var reader = new BitStreamReader(new MemoryStream(new byte[] { 0, (byte)'a', 0 }));

            Assert.Equal(string.Empty, reader.ReadString());
            Assert.Equal("a", reader.ReadString());
        }

        [Fact]
        public void HalfPacksToHalfOfTheFixedPointUnit()
        {
            Assert.Equal(0x18000, BitOps.ToFixedBits32(1.5f));
            Assert.Equal(1.5f, BitOps.FromFixedBits(0x18000));
        }
    }
}
