using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Xunit;
using Zaldaren.Drawing.Imaging.Shapes;
using Zaldaren.Drawing.Imaging.Shapes.Model;
using Zaldaren.Drawing.Imaging.Shapes.Parsers;
using Zaldaren.Drawing.Imaging.Shapes.Records;
using Zaldaren.Model.Text;

namespace Zaldaren.Tests.DrawingImaging
{
    public class MetafileShapeTests
    {
        // Mono cannot record or enumerate metafiles, so the test writes the records of a small
        // EMF+ dual metafile itself and hands them out as the enumerator does. The steps are
        // those of the designer's "ungroup picture": records, parse, failed runs as pictures.
        [Fact]
        public void RecordsBecomeShapesAndFailedRunsBecomeMetafilePictures()
        {
            var metafile = new RecordedMetafile();
            metafile.Add(EmfPlusRecordType.EmfSelectObject, 0, w => w.Write(0x80000000u));      // 0: white stock brush
            metafile.Add(EmfPlusRecordType.EmfRectangle, 0, w => { w.Write(10); w.Write(20); w.Write(110); w.Write(70); }); // 1
            metafile.Add(EmfPlusRecordType.Object, (3 << 8) | 1, w =>                          // 2: path object 1, a line
            {
                w.Write(0xDBC01002u); w.Write(2u); w.Write((ushort)0); w.Write((ushort)0);
                w.Write(0f); w.Write(0f); w.Write(40f); w.Write(30f);
                w.Write((byte)0); w.Write((byte)1);
            });
            metafile.Add(EmfPlusRecordType.EmfPolyPolyline16, 0, w => w.Write(0));             // 3: no reader
            metafile.Add(EmfPlusRecordType.FillRects, 0x8000, w =>                              // 4: red rectangle
            {
                w.Write(new byte[] { 0, 0, 0xFF, 0xFF }); w.Write(1u);
                w.Write(5f); w.Write(6f); w.Write(20f); w.Write(10f);
            });
            metafile.Add(EmfPlusRecordType.FillPath, 0x8000 | 7, w => w.Write(0xFF00FF00u));   // 5: path 7 was never defined

            var records = MetafileShapeSource.CreateRecords(metafile).ToList();
            var shapes = new ModelShapes();
            MetafileShapeParser.Parse(new MetafileShapeContext(), shapes, records);
            FailToMetafileConverter.ConvertErrorsToMetafileModels(shapes, records, new RectangleF(0, 0, 200, 100));

            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, shapes.BasicShapes.Keys);

            var box = Assert.IsType<RectangleShapeModel>(shapes.BasicShapes[1]);
            Assert.Equal(new RectangleF(10, 20, 100, 50), box.Location);
            Assert.Equal(Color.White.ToArgb(), box.Fill!.SolidColor.ToArgb());

            var line = Assert.IsType<LineShapeModel>(shapes.BasicShapes[2]);
            Assert.Equal(new PointF(40, 30), line.End);

            var filled = Assert.IsType<RectangleShapeModel>(shapes.BasicShapes[4]);
            Assert.Equal(new RectangleF(5, 6, 20, 10), filled.Location);
            Assert.Equal(Color.Red.ToArgb(), filled.Fill!.SolidColor.ToArgb());

            Assert.Equal(ErrorType.UnsupportedRecordType, shapes.Errors[3].ErrorType);
            Assert.Equal(ErrorType.RecordParseFailure, shapes.Errors[5].ErrorType);

            // Each failed picture replays the state records before it, then its own record.
            Assert.Equal(
                new[] { EmfPlusRecordType.EmfSelectObject, EmfPlusRecordType.Object, EmfPlusRecordType.EmfPolyPolyline16 },
                Assert.IsType<MetafileImageModel>(shapes.BasicShapes[3]).Records.Select(r => r.RecordType).ToArray());
            Assert.Equal(
                new[] { EmfPlusRecordType.EmfSelectObject, EmfPlusRecordType.Object, EmfPlusRecordType.FillPath },
                Assert.IsType<MetafileImageModel>(shapes.BasicShapes[5]).Records.Select(r => r.RecordType).ToArray());
        }

        [Fact]
        public void DashedPensKeepTheirDashes()
        {
            var metafile = new RecordedMetafile();
            metafile.Add(EmfPlusRecordType.Object, (3 << 8) | 1, w =>                          // 0: path object 1, a line
            {
                w.Write(0xDBC01002u); w.Write(2u); w.Write(0u);
                w.Write(0f); w.Write(0f); w.Write(40f); w.Write(30f);
                w.Write((byte)0); w.Write((byte)1);
            });
            metafile.Add(EmfPlusRecordType.Object, (2 << 8) | 2, w =>                          // 1: pen object 2, red, dashes 4,3
            {
                w.Write(0xDBC01002u); w.Write(0u);
                w.Write(0x20u | 0x100u); w.Write(2u); w.Write(1f); w.Write(5); w.Write(2); w.Write(4f); w.Write(3f);
                w.Write(0xDBC01002u); w.Write(0u); w.Write(new byte[] { 0, 0, 0xFF, 0xFF });
            });
            metafile.Add(EmfPlusRecordType.DrawPath, 1, w => w.Write(2u));                    // 2: path 1 drawn with pen 2
            metafile.Add(EmfPlusRecordType.EmfExtCreatePen, 0, w =>                           // 3: cosmetic PS_DASH pen 3
            {
                foreach (var v in new uint[] { 3, 0, 0, 0, 0, 0x1, 1, 0, 0x0000FF, 0, 0 })
                    w.Write(v);
            });

            var context = new MetafileShapeContext();
            var shapes = new ModelShapes();
            MetafileShapeParser.Parse(context, shapes, MetafileShapeSource.CreateRecords(metafile));

            Assert.Equal(DashType.Dash, shapes.BasicShapes[0].Border!.DashType);
            Assert.Equal(DashType.Dash, Assert.IsType<LineModel>(context.EmfObjectTable[3]).DashType);
        }

        [Fact]
        public void ABezierRecordGoesOnFromWhereThePreviousOneEnded()
        {
            var metafile = new RecordedMetafile();
            metafile.Add(EmfPlusRecordType.EmfMoveToEx, 0, w => { w.Write(0); w.Write(0); });
            foreach (var points in new short[][] { new short[] { 10, 0, 20, 10, 30, 10 }, new short[] { 40, 10, 50, 0, 60, 0 } })
                metafile.Add(EmfPlusRecordType.EmfPolyBezierTo16, 0, w =>
                {
                    w.Write(new byte[16]); w.Write(3u);
                    foreach (var v in points)
                        w.Write(v);
                });

            var context = new MetafileShapeContext();
            MetafileShapeParser.Parse(context, new ModelShapes(), MetafileShapeSource.CreateRecords(metafile));

            Assert.Equal(
                new[] { new PointF(0, 0), new PointF(10, 0), new PointF(20, 10), new PointF(30, 10), new PointF(40, 10), new PointF(50, 0), new PointF(60, 0) },
                context.CurrentPath!.PathPoints);
        }

        private sealed class RecordedMetafile : IMetafileEnumerator
        {
            private readonly List<(EmfPlusRecordType Type, int Flags, byte[] Data)> records = new();

            public string CurrentFaceName => string.Empty;

            public void Add(EmfPlusRecordType type, int flags, Action<BinaryWriter> write)
            {
                using var stream = new MemoryStream();
                using (var writer = new BinaryWriter(stream))
                    write(writer);
                records.Add((type, flags, stream.ToArray()));
            }

            public void Enumerate(Graphics.EnumerateMetafileProc callback)
            {
                foreach (var (type, flags, data) in records)
                {
                    var pointer = Marshal.AllocHGlobal(data.Length);
                    try
                    {
                        Marshal.Copy(data, 0, pointer, data.Length);
                        if (!callback(type, flags, data.Length, pointer, null))
                            return;
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(pointer);
                    }
                }
            }
        }
    }
}
