using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.Tags;
using Zaldaren.SwfSource.Tags.Actions;
using Zaldaren.SwfSource.Tags.Control;
using Zaldaren.SwfSource.Tags.Display;
using Zaldaren.SwfSource.Tags.Shapes;

namespace Zaldaren.Tests.SwfSource
{
    /// <summary>
    /// Builds small movies through the library's own tag classes.
    /// </summary>
    internal static class SwfTestMovies
    {
        public static byte[] Write(IEnumerable<TagBase> tags, bool compressed = false)
        {
            using var body = new MemoryStream();
            var writer = new BitStreamWriter(body);
            foreach (var tag in tags)
            {
                writer.Write(tag);
            }
            writer.Flush();

            var header = new SwfHeader(8, 0, new Rectangle(0, 0, 400 * 20, 300 * 20), 30, 1);
            using var file = new MemoryStream();
            if (compressed)
                SwfHeader.WriteSwfCompressed(file, header, body.ToArray());
            else
                SwfHeader.WriteSwf(file, header, body.ToArray());
            return file.ToArray();
        }

        public static DefineShape3 Square(ushort id, Color color)
        {
            var shape = new DefineShape3 { CharacterID = id };
            var fill = new SolidFillStyle(color);
            shape.Shape.FillStyles.Add(fill);
            shape.Shape.Records.Add(new ShapeRecordChange(new Point(0, 0), fill, null, null));
            shape.Shape.Records.Add(new ShapeRecordStraight(new Size(200, 0)));
            shape.Shape.Records.Add(new ShapeRecordStraight(new Size(0, 200)));
            shape.Shape.Records.Add(new ShapeRecordStraight(new Size(-200, 0)));
            shape.Shape.Records.Add(new ShapeRecordStraight(new Size(0, -200)));
            return shape;
        }

        /// <summary>
        /// A movie with a background, a square exported under a name, the square placed, a stop
        /// action and one frame.
        /// </summary>
        public static byte[] SquareMovie(string exportName, Color color, bool compressed = false)
        {
            var exports = new ExportAssets();
            exports.Assets.Add(new Asset(exportName, 1));
            var doAction = new DoAction();
            var generator = doAction.GetActionBuilder().GetByteCodeGenerator();
            generator.Emit(new ComplexActionRecord(ActionCode.Push, PushType.StringLiteral, "done", PushType.Boolean, true));
            generator.Emit(ActionCode.SetVariable);
            generator.Emit(ActionCode.Stop);
            return Write(new TagBase[]
            {
                new SetBackgroundColor(Color.White),
                Square(1, color),
                exports,
                new PlaceObject2(1, 1),
                doAction,
                new ShowFrame(),
                new End(),
            }, compressed);
        }

        public static List<TagBase> ReadTags(byte[] movie, out SwfHeader header)
        {
            var tags = new List<TagBase>();
            SwfHeader read = null;
            var reader = new SwfReader();
            reader.HeaderRead += (s, e) => read = e.Header;
            reader.TagRead += (s, e) => tags.Add(e.Tag);
            using var stream = new MemoryStream(movie);
            reader.Read(new BitStreamReader(stream));
            header = read;
            return tags;
        }
    }
}
