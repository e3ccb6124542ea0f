using System.IO;
using System.Linq;
using Xunit;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.Tags;
using Zaldaren.SwfSource.Tags.Actions;
using Zaldaren.SwfSource.Tags.Bitmaps;
using Zaldaren.SwfSource.Tags.Buttons;
using Zaldaren.SwfSource.Tags.Control;
using Zaldaren.SwfSource.Tags.Display;
using Zaldaren.SwfSource.Tags.Fonts;
using Zaldaren.SwfSource.Tags.Morphs;
using Zaldaren.SwfSource.Tags.Shapes;
using Zaldaren.SwfSource.Tags.Sounds;
using Zaldaren.SwfSource.Tags.Video;
using Zaldaren.SwfSource.Tags.Video.ScreenVideo;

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

        [Fact]
        public void MatrixScaledToZeroReadsBackZeroScaled()
        {
            var matrix = new Matrix { Scale = new System.Drawing.PointF(0, 0), Translation = new System.Drawing.Point(40, -20) };
            using var stream = new MemoryStream();
            var writer = new BitStreamWriter(stream);
            writer.Write(matrix);
            writer.Flush();

            stream.Position = 0;
            var read = new Matrix();
            new BitStreamReader(stream).Read(read);

            Assert.Equal(new System.Drawing.PointF(0, 0), read.Scale);
            Assert.Equal(matrix.Translation, read.Translation);
        }

        [Fact]
        public void HeaderLengthCountsTheAttributesTag()
        {
            byte[] Movie(bool compressed)
            {
                var header = new SwfHeader(8, 0, new System.Drawing.Rectangle(0, 0, 8000, 6000), 30, 1);
                using var body = new MemoryStream(new byte[] { 0x40, 0x00, 0x00, 0x00 });
                using var file = new MemoryStream();
                if (compressed)
                    SwfHeader.WriteSwfCompressed(file, header, new Zaldaren.SwfSource.Tags.Control.FileAttributes { AS3 = true }, body);
                else
                    SwfHeader.WriteSwf(file, header, new Zaldaren.SwfSource.Tags.Control.FileAttributes { AS3 = true }, body);
                return file.ToArray();
            }
            var plain = Movie(false);

            // The length of a compressed movie is that of its uncompressed form.
            foreach (var movie in new[] { plain, Movie(true) })
            {
                var tags = SwfTestMovies.ReadTags(movie, out var header);
                Assert.Equal((uint)plain.Length, header.FileLength);
                Assert.Equal(new[] { typeof(Zaldaren.SwfSource.Tags.Control.FileAttributes), typeof(ShowFrame), typeof(End) }, tags.Select(t => t.GetType()).ToArray());
            }
        }

        [Fact]
        public void Jpeg3ReadBackWritesTheSameJpeg()
        {
            using var bitmap = new System.Drawing.Bitmap(4, 4);
            using (var g = System.Drawing.Graphics.FromImage(bitmap))
            {
                g.Clear(System.Drawing.Color.FromArgb(200, 30, 60, 90));
            }
            byte[] Bytes(TagBase tag)
            {
                using var stream = new MemoryStream();
                var writer = new BitStreamWriter(stream);
                writer.Write(tag);
                writer.Flush();
                return stream.ToArray();
            }
            var written = Bytes(new DefineBitsJpeg3 { CharacterID = 1, Data = JpegBitmapData.FromBitmap(bitmap) });

            var read = SwfTestMovies.ReadTags(SwfTestMovies.Write(new TagBase[] { new DefineBitsJpeg3 { CharacterID = 1, Data = JpegBitmapData.FromBitmap(bitmap) }, new End() }), out _)
                .OfType<DefineBitsJpeg3>().Single();
            var rewritten = Bytes(read);

            // Long tag header (6), character ID (2), the 32-bit JPEG size (4), then the JPEG.
            var jpegEnd = 12 + System.BitConverter.ToInt32(written, 8);
            Assert.Equal(written.Skip(6).Take(jpegEnd - 6), rewritten.Skip(6).Take(jpegEnd - 6));
        }

        [Fact]
        public void LosslessBitmapsShowTheirStoredColours()
        {
            System.Drawing.Color Pixel(DefineBitsLossless tag, byte format, byte[] paletteSize, byte[] inflated)
            {
                using var zipped = new MemoryStream();
                using (var deflater = new ICSharpCode.SharpZipLib.Zip.Compression.Streams.DeflaterOutputStream(zipped) { IsStreamOwner = false })
                {
                    deflater.Write(inflated, 0, inflated.Length);
                }
                // Character ID 1, the format, a width and height of 1.
                var content = new byte[] { 1, 0, format, 1, 0, 1, 0 }.Concat(paletteSize).Concat(zipped.ToArray()).ToArray();
                var bytes = System.BitConverter.GetBytes((ushort)((tag.Code << 6) | 0x3F)).Concat(System.BitConverter.GetBytes(content.Length)).Concat(content).ToArray();
                new BitStreamReader(new MemoryStream(bytes)).Read(tag);
                using var bitmap = tag.Data.ToBitmap();
                return bitmap.GetPixel(0, 0);
            }

            // 0RRRRRGG GGGBBBBB: red 31, green 0, blue 16, the row padded to two pixels.
            var pix15 = Pixel(new DefineBitsLossless(), 4, new byte[0], new byte[] { 0x7C, 0x10, 0, 0 });
            // A one-colour palette stored red, green, blue, alpha, then the row padded to four bytes.
            var paletted = Pixel(new DefineBitsLossless2(), 3, new byte[] { 0 }, new byte[] { 10, 20, 30, 255, 0, 0, 0, 0 });

            Assert.Equal(System.Drawing.Color.FromArgb(255, 255, 0, 132).ToArgb(), pix15.ToArgb());
            Assert.Equal(System.Drawing.Color.FromArgb(255, 10, 20, 30).ToArgb(), paletted.ToArgb());
        }

        [Fact]
        public void ButtonActionsReadBackAsWritten()
        {
            var button = new DefineButton2();
            foreach (var code in new[] { ActionCode.Play, ActionCode.Stop })
            {
                var condition = new ButtonConditionAction();
                condition.Actions.Add(new SimpleActionRecord(code));
                button.Actions.Add(condition);
            }

            var read = SwfTestMovies.ReadTags(SwfTestMovies.Write(new TagBase[] { button, new DefineButton2(), new End() }), out _)
                .OfType<DefineButton2>().ToArray();

            Assert.Equal(new[] { ActionCode.Play, ActionCode.Stop },
                read[0].Actions.Cast<ButtonConditionAction>().Select(c => c.Actions.Cast<ActionRecord>().Single().Code).ToArray());
            Assert.Empty(read[1].Actions);
        }

        [Fact]
        public void PasswordOfAProtectedMovieLeavesTheNextTagsInPlace()
        {
            var tags = SwfTestMovies.ReadTags(SwfTestMovies.Write(new TagBase[] { new Protect { MD5Password = "$1$ab$cdef" }, new ShowFrame(), new End() }), out _);

            Assert.Equal(new[] { typeof(Protect), typeof(ShowFrame), typeof(End) }, tags.Select(t => t.GetType()).ToArray());
            Assert.Equal("$1$ab$cdef", ((Protect)tags[0]).MD5Password);
        }

        [Fact]
        public void StartSoundReadAndWrittenBackKeepsItsSoundAndASixteenBitLoopCount()
        {
            var start = new StartSound { Sound = new DefineSound { CharacterID = 7 }, SoundInfo = { LoopCount = 2 } };
            using var stream = new MemoryStream();
            var writer = new BitStreamWriter(stream);
            writer.Write(start);
            writer.Flush();
            var movie = SwfTestMovies.Write(new TagBase[] { start, new ShowFrame(), new End() });

            // Code 15 with length 5: the sound ID, the flags (no multiple, loops) and the loop count.
            Assert.Equal(new byte[] { 0xC5, 0x03, 7, 0, 0x14, 2, 0 }, stream.ToArray());
            Assert.Equal(movie, SwfTestMovies.Write(SwfTestMovies.ReadTags(movie, out _)));
        }

        [Fact]
        public void FontInfoWithByteCodesDeclaresTheLengthItWrites()
        {
            var font = new DefineFont { CharacterID = 1 };
            font.GlyphTable.Add('a', new Glyph());
            font.GlyphTable.Add('b', new Glyph());
            var info = new DefineFontInfo { Font = font, Name = "Arial", Encoding = FontEncoding.Ansi };
            using var stream = new MemoryStream();
            var writer = new BitStreamWriter(stream);
            writer.Write(info);
            writer.Flush();
            var bytes = stream.ToArray();

            Assert.Equal((13 << 6) | (bytes.Length - 2), bytes[0] | (bytes[1] << 8));
        }

        [Fact]
        public void DefineShape4ReadAndWrittenBackKeepsItsOutline()
        {
            var shape = new DefineShape4 { CharacterID = 1, Shape = SwfTestMovies.Square(1, System.Drawing.Color.Red).Shape };
            var movie = SwfTestMovies.Write(new TagBase[] { shape, new ShowFrame(), new End() });

            Assert.Equal(movie, SwfTestMovies.Write(SwfTestMovies.ReadTags(movie, out _)));
        }

        [Fact]
        public void MorphShapeReadAndWrittenBackKeepsItsFillIndexWidth()
        {
            // A 20-twip square morphing into a 40-twip one, filled with the second of two fills, so
            // the start edges carry 2-bit fill indices.
            var tag = new byte[]
            {
                0xBB, 0x0B, 0x01, 0x00, 0x40, 0x01, 0x40, 0x01, 0x40, 0x40, 0x01, 0x40, 0x01, 0x40, 0x1F, 0x00,
                0x00, 0x00, 0x02, 0x00, 0xFF, 0x00, 0x00, 0xFF, 0x00, 0x00, 0xFF, 0xFF, 0x00, 0x00, 0xFF, 0x00,
                0xFF, 0x00, 0xFF, 0x00, 0xFF, 0x00, 0x21, 0x0C, 0x41, 0x68, 0x29, 0xA2, 0xA6, 0x85, 0x9A, 0x36,
                0x00, 0x21, 0x04, 0x41, 0xA8, 0xA3, 0x55, 0x46, 0xA5, 0x8D, 0x5B, 0x00, 0x00,
            };
            var morph = new DefineMorphShape();
            morph.Read(new BitStreamReader(new MemoryStream(tag)));
            using var stream = new MemoryStream();
            var writer = new BitStreamWriter(stream);
            writer.Write(morph);
            writer.Flush();

            Assert.Equal(tag, stream.ToArray());
        }

        [Fact]
        public void StreamBlockBeforeItsHeadIsKeptAsRawData()
        {
            // A sound stream block (code 19) of one byte, a frame and the end.
            using var movie = new MemoryStream();
            SwfHeader.WriteSwf(movie, new SwfHeader(8, 0, new System.Drawing.Rectangle(0, 0, 8000, 6000), 30, 1),
                new byte[] { 0xC1, 0x04, 0xAA, 0x40, 0x00, 0x00, 0x00 });

            var tags = SwfTestMovies.ReadTags(movie.ToArray(), out _);

            Assert.Equal(new[] { typeof(UnknownTag), typeof(ShowFrame), typeof(End) }, tags.Select(t => t.GetType()).ToArray());
            Assert.Equal(movie.ToArray(), SwfTestMovies.Write(tags));
        }

        [Fact]
        public void ScreenVideoFrameReadsBackEveryBlockWhole()
        {
            // 17 pixels with 16-pixel blocks: a full block and a one-pixel block, whose three
            // bytes deflate to more than the one and a half times their size.
            using var bitmap = new System.Drawing.Bitmap(17, 1);
            bitmap.SetPixel(16, 0, System.Drawing.Color.Red);
            var packet = ScreenVideoPacket.FromBitmap(null, bitmap, BlockSize.Size16, BlockSize.Size16);
            var stream = new DefineVideoStream { CharacterID = 1, NumFrames = 1, Size = bitmap.Size, Codec = VideoCodec.ScreenVideo };
            var movie = SwfTestMovies.Write(new TagBase[] { stream, new VideoFrame { Stream = stream, Packet = packet }, new ShowFrame(), new End() });

            var read = (ScreenVideoPacket)SwfTestMovies.ReadTags(movie, out _).OfType<VideoFrame>().Single().Packet;

            Assert.Equal(2, read.ImageBlocks.Count);
            Assert.Equal(packet.ImageBlocks[0].Data, read.ImageBlocks[0].Data);
            Assert.Equal(new byte[] { 0, 0, 255 }, read.ImageBlocks[1].Data);
        }

        [Fact]
        public void UnchangedScreenVideoBlockLeavesTheNextBlockInPlace()
        {
            using var previous = new System.Drawing.Bitmap(32, 1);
            using var current = new System.Drawing.Bitmap(32, 1);
            current.SetPixel(20, 0, System.Drawing.Color.Red);
            var packet = ScreenVideoPacket.FromBitmap(previous, current, BlockSize.Size16, BlockSize.Size16);
            using var data = new MemoryStream();
            var writer = new BitStreamWriter(data);
            writer.Write(packet);
            writer.Flush();

            data.Position = 0;
            var read = new ScreenVideoPacket();
            new BitStreamReader(data).Read(read);

            Assert.Empty(read.ImageBlocks[0].Data);
            Assert.Equal(packet.ImageBlocks[1].Data, read.ImageBlocks[1].Data);
        }
    }
}
