using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Xunit;
using Zaldaren.Drawing.Imaging;
using Zaldaren.SwfSource.Tags.Actions;
using Zaldaren.SwfSource.Tags.Bitmaps;
using Zaldaren.SwfSource.Tags.Control;
using Zaldaren.SwfSource.Tags.Display;
using Zaldaren.SwfSource.Tags.Movie;
using Zaldaren.SwfSource.Tags.Shapes;
using Zaldaren.Tests.SwfSource;

namespace Zaldaren.Tests.DrawingImaging
{
    public class MetaSource2SwfTests
    {
        // The picture, its vectored state and a text layer that paints itself, as a text box
        // exports them: AS2 under the link id, then rewritten as an AS3 class.
        [Fact]
        public void SourcesBecomeSpritesOfOneExportedRootAndTheAs3RewriteMakesItAClass()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "emf2swf-" + Path.GetRandomFileName())).FullName;
            try
            {
                var sources = MetaSource.FromMetafiles(new[] { RedBox(), RedBox(), RedBox() }, new RectangleF(30, 40, 100, 50));
                sources[0].Vectored = false;
                sources[1].Vectored = true;
                sources[2].Text = true;
                sources[2].Vectored = true;
                sources[2].Paint += (s, e) => { e.Bitmap = new Bitmap(7, 3); e.Left = 0; e.Top = 0; };
                var unit = GraphicsUnit.Pixel;
                var drawn = Size.Ceiling(sources[0].Metafile.GetBounds(ref unit).Size);

                var as2 = MetaSource2Swf.ConvertToAs2(sources, "Box", dir);

                var tags = SwfTestMovies.ReadTags(File.ReadAllBytes(as2), out var header);
                Assert.Equal(Path.Combine(dir, "Box.swf"), as2);
                Assert.Equal(new Rectangle(0, 0, 100 * 20, 50 * 20), header.FrameSize);
                Assert.True(sources.All(s => s.Exported));
                Assert.Single(tags.OfType<DefineBitsJpeg3>());
                var lossless = tags.OfType<DefineBitsLossless2>().ToArray();
                using (var vectored = lossless[0].Data.ToBitmap())
                {
                    Assert.Equal(Color.Red.ToArgb(), vectored.GetPixel(drawn.Width / 2, drawn.Height / 2).ToArgb());
                }
                Assert.Equal(
                    new[] { new Size(drawn.Width * 20, drawn.Height * 20), new Size(drawn.Width * 20, drawn.Height * 20), new Size(7 * 20, 3 * 20) },
                    tags.OfType<DefineShape3>().Select(s => s.Shape.GetBounds().Size));
                var sprites = tags.OfType<DefineSprite>().ToArray();
                var root = tags.OfType<ExportAssets>().Single().Assets.Cast<Asset>().Single();
                Assert.Equal("Box", root.Name);
                Assert.Equal(sprites[3].CharacterID, root.CharacterID);
                // The root places the sources' sprites in order: their indexes are the depths.
                Assert.Equal(sprites.Take(3).Select(s => s.CharacterID), sprites[3].Tags.OfType<PlaceObject2>().OrderBy(p => p.Depth).Select(p => p.CharacterID));
                Assert.Equal("PresenterSprite", tags.OfType<PlaceObject2>().Single(p => p.CharacterID == root.CharacterID).Name);

                var as3 = MetaSource2Swf.ConvertToAs3(sources, "Box", dir);

                tags = SwfTestMovies.ReadTags(File.ReadAllBytes(as3), out header);
                Assert.True(Assert.IsType<Zaldaren.SwfSource.Tags.Control.FileAttributes>(tags[0]).AS3);
                Assert.IsType<DoAbc>(tags[1]);
                Assert.Equal("Box", tags.OfType<SymbolClass>().Single().Mappings[root.CharacterID]);
                Assert.Empty(tags.OfType<ExportAssets>());
                Assert.Empty(tags.OfType<PlaceObject2>());
                Assert.Equal(4, tags.OfType<DefineSprite>().Count());
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // Mono plays but cannot record metafiles, so the EMF is written record by record: a red
        // brush selected and a polygon filling (10,10)-(90,40) of a 100 by 50 pixel frame.
        private static Metafile RedBox()
        {
            using var records = new MemoryStream();
            var w = new BinaryWriter(records);
            var count = 1;
            void Record(int type, params int[] values)
            {
                w.Write(type);
                w.Write(8 + 4 * values.Length);
                foreach (var v in values)
                    w.Write(v);
                count++;
            }
            Record(39, 1, 0, 0x0000FF, 0);                                                     // EMR_CREATEBRUSHINDIRECT: solid red
            Record(37, 1);                                                                     // EMR_SELECTOBJECT
            Record(86, 10, 10, 90, 40, 4, 10 | (10 << 16), 90 | (10 << 16), 90 | (40 << 16), 10 | (40 << 16)); // EMR_POLYGON16
            Record(14, 0, 16, 20);                                                             // EMR_EOF

            var file = new MemoryStream();
            var h = new BinaryWriter(file);
            h.Write(1);                                                                        // EMR_HEADER
            h.Write(88);
            foreach (var v in new[] { 0, 0, 99, 49, 0, 0, 2646, 1323 })                        // bounds (pixels), frame (0.01 mm at 96 dpi)
                h.Write(v);
            h.Write(0x464D4520);
            h.Write(0x10000);
            h.Write(88 + (int)records.Length);
            h.Write(count);
            h.Write((short)2);
            h.Write((short)0);
            foreach (var v in new[] { 0, 0, 0, 960, 960, 254, 254 })                           // no description or palette; device 960 px in 254 mm
                h.Write(v);
            records.WriteTo(file);
            file.Position = 0;
            return new Metafile(file);
        }
    }
}
