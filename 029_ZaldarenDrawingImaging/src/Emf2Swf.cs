using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.ActionScript;
using Zaldaren.SwfSource.Tags;
using Zaldaren.SwfSource.Tags.Bitmaps;
using Zaldaren.SwfSource.Tags.Control;
using Zaldaren.SwfSource.Tags.Display;
using Zaldaren.SwfSource.Tags.Movie;
using Zaldaren.SwfSource.Tags.Shapes;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// Writes metafiles into a movie. Each source is drawn into a bitmap that sits in a sprite of its
/// own where the metafile draws; the sources of one <see cref="Add"/> stand in one sprite, in
/// order, exported under the link id and placed on the stage as "PresenterSprite" (the root that
/// SwfGen's EmfSwfParser looks for). The file is written on Dispose.
/// </summary>
public sealed class Emf2Swf : IDisposable
{
    private const byte FlashVersion = 9;
    private const string RootName = "PresenterSprite";

    private readonly string path;
    private readonly MemoryStream body = new();
    private readonly BitStreamWriter writer;
    private Size size;
    private ushort nextId = 1;
    private ushort depth = 1;

    public Emf2Swf(string path) : this(path, 0, 0)
    {
    }

    /// <summary>
    /// A zero size takes the size of the first sources' shape.
    /// </summary>
    public Emf2Swf(string path, int width, int height)
    {
        this.path = path;
        size = new Size(width, height);
        writer = new BitStreamWriter(body);
        writer.Write(new Zaldaren.SwfSource.Tags.Control.FileAttributes());
    }

    /// <summary>
    /// Vectored sources are written without loss, the others as JPEGs of the given quality. A
    /// source whose metafile is under a pixel either way draws nothing and is not exported.
    /// </summary>
    public void Add(IList<MetaSource> metaFiles, string linkId, int jpegQuality, IList<ExternalSwf> externalSwfs)
    {
        var root = new DefineSprite();
        ushort spriteDepth = 1;
        foreach (var source in metaFiles)
        {
            using var picture = Draw(source, out var at);
            source.Exported = picture != null;
            if (picture != null)
            {
                root.Tags.Add(new PlaceObject2(WritePicture(picture, at, source.Vectored, jpegQuality), spriteDepth++));
            }
        }
        root.Tags.Add(new ShowFrame());
        root.CharacterID = nextId++;
        writer.Write(root);

        if (!string.IsNullOrEmpty(linkId))
        {
            var exports = new ExportAssets();
            exports.Assets.Add(new Asset(linkId, root.CharacterID));
            writer.Write(exports);
        }
        writer.Write(new PlaceObject2(root.CharacterID, depth++) { Name = RootName });

        if (size.IsEmpty && metaFiles.Count > 0)
        {
            size = Size.Ceiling(metaFiles[0].Location.Size);
        }
    }

    private static Bitmap Draw(MetaSource source, out PointF at)
    {
        var unit = GraphicsUnit.Pixel;
        var bounds = source.Metafile.GetBounds(ref unit);
        at = bounds.Location;
        if (bounds.Width < 1 || bounds.Height < 1)
        {
            return null;
        }

        // The text layer paints itself; the metafile is drawn when no handler gives a bitmap.
        if (source.Text && source.HasPaintHandlers)
        {
            using var e = new MetaSourceDrawEventArgs(bounds.Left, bounds.Top);
            source.OnPaint(e);
            if (e.Bitmap != null)
            {
                var painted = e.Bitmap;
                e.Bitmap = null;
                at = new PointF(e.Left, e.Top);
                return painted;
            }
        }

        var bitmap = new Bitmap((int)Math.Ceiling(bounds.Width), (int)Math.Ceiling(bounds.Height), PixelFormat.Format32bppArgb);
        using (var g = Graphics.FromImage(bitmap))
        {
            g.DrawImage(source.Metafile, new RectangleF(0, 0, bounds.Width, bounds.Height));
        }
        return bitmap;
    }

    /// <summary>
    /// The bitmap, a rectangle filled with it and a sprite placing the rectangle at the picture's
    /// place; returns the sprite's ID.
    /// </summary>
    private ushort WritePicture(Bitmap picture, PointF at, bool lossless, int jpegQuality)
    {
        DefineBits bits;
        if (lossless)
        {
            bits = new DefineBitsLossless2 { Data = LosslessBitmapData.FromBitmap(picture) };
        }
        else
        {
            bits = new DefineBitsJpeg3 { Data = JpegBitmapData.FromBitmap(picture, jpegQuality) };
        }
        bits.CharacterID = nextId++;
        writer.Write(bits);

        // Twips: 20 to the pixel.
        var fill = new BitmapFillStyle(bits, BitmapFillType.ClippedBitmap, new Matrix { Scale = new PointF(20, 20) });
        var shape = new DefineShape3 { CharacterID = nextId++ };
        shape.Shape.FillStyles.Add(fill);
        int width = picture.Width * 20, height = picture.Height * 20;
        shape.Shape.Records.Add(new ShapeRecordChange(new Point(0, 0), fill, null, null));
        shape.Shape.Records.Add(new ShapeRecordStraight(width, 0));
        shape.Shape.Records.Add(new ShapeRecordStraight(0, height));
        shape.Shape.Records.Add(new ShapeRecordStraight(-width, 0));
        shape.Shape.Records.Add(new ShapeRecordStraight(0, -height));
        writer.Write(shape);

        var sprite = new DefineSprite { CharacterID = nextId++ };
        var place = new Point((int)Math.Round(at.X * 20), (int)Math.Round(at.Y * 20));
        sprite.Tags.Add(new PlaceObject2(shape.CharacterID, 1, false, new Matrix { Translation = place }));
        sprite.Tags.Add(new ShowFrame());
        writer.Write(sprite);
        return sprite.CharacterID;
    }

    /// <summary>
    /// Rewrites a movie for ActionScript 3: the exported root becomes the class named by the link
    /// id (an empty MovieClip class), and the movie's own stage placements are dropped. Source and
    /// target may be the same file.
    /// </summary>
    public static void Convert2AS3(string sourcePath, string targetPath, string linkId)
    {
        SwfHeader header = null;
        ushort root = 0;
        using var tags = new MemoryStream();
        var output = new BitStreamWriter(tags);
        output.Write(new Zaldaren.SwfSource.Tags.Control.FileAttributes { AS3 = true });
        ASUtility.WriteEmptyClass(linkId, output);
        output.Flush();

        var reader = new SwfReader();
        reader.HeaderRead += (s, e) => header = e.Header;
        reader.TagRead += (s, e) =>
        {
            switch (e.Tag)
            {
                case ExportAssets exports:
                    foreach (Asset asset in exports.Assets)
                    {
                        if (asset.Name == linkId)
                            root = asset.CharacterID;
                    }
                    break;
                case Zaldaren.SwfSource.Tags.Control.FileAttributes:
                case PlaceObject2:
                case ShowFrame:
                case End:
                    break;
                default:
                    tags.Write(e.RawData, 0, e.RawData.Length);
                    break;
            }
        };
        using (var input = File.OpenRead(sourcePath))
        {
            reader.Read(new BitStreamReader(input), false, false);
        }

        var symbols = new SymbolClass();
        symbols.Mappings.Add(root, linkId);
        output.Write(symbols);
        output.Write(new ShowFrame());
        output.Write(new End());
        output.Flush();

        header.Signature[0] = (byte)'F';
        header.Version = Math.Max(header.Version, FlashVersion);
        header.FrameCount = 1;
        using var file = File.Create(targetPath);
        SwfHeader.WriteSwf(file, header, tags);
    }

    public void Dispose()
    {
        writer.Write(new ShowFrame());
        writer.Write(new End());
        writer.Flush();

        var header = new SwfHeader(FlashVersion, 0, new Rectangle(0, 0, size.Width * 20, size.Height * 20), 30, 1);
        using (var file = File.Create(path))
        {
            SwfHeader.WriteSwf(file, header, body);
        }
        body.Dispose();
    }
}
