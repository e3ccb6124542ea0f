using System;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.Drawing.Imaging;
using System.IO;
using Zaldaren.IO;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.ActionScript;
using Zaldaren.SwfSource.Tags.Actions;
using Zaldaren.SwfSource.Tags.Bitmaps;
using Zaldaren.SwfSource.Tags.Control;
using Zaldaren.SwfSource.Tags.Display;
using Zaldaren.SwfSource.Tags.Movie;
using Zaldaren.SwfSource.Tags.Shapes;

namespace Zaldaren.SwfGen;

/// <summary>
/// Converts bitmaps into SWF containers
/// </summary>
public sealed class ImageConverter
{
    /// <summary>
    /// The default minimum version used.
    /// </summary>
    private const byte DefaultMinimumFlashVersion = 9;
    #region Properties

    /// <summary>
    /// Gets or sets the minimum flash version to use. This has a huge effect on the size of the file created.
    /// </summary>
    /// <value>The minimum flash version.</value>
    public byte MinimumFlashVersion { get; set; }

    /// <summary>
    /// Gets or sets the compression method.
    /// </summary>
    /// <value>The compression method.</value>
    public CompressionMethod CompressionMethod { get; set; } = CompressionMethod.Jpeg;

    /// <summary>
    /// Gets or sets the size of the SWF.
    /// </summary>
    /// <value>The size of the SWF.</value>
    public Size SwfSize { get; set; } = Size.Empty;

    /// <summary>
    /// Gets or sets a value indicating whether to use alpha transparency in the Flash animation or not. 
    /// </summary>
    /// <value><c>true</c> if transprency should be used; otherwise, <c>false</c>.</value>
    public bool UseAlpha { get; set; } = true;

    /// <summary>
    /// Gets or sets the jpeg quality used for the encoder. Default is 75.
    /// </summary>
    /// <value>The quality.</value>
    public int JpegQuality { get; set; } = 75;

    #endregion
    /// <summary>
    /// Scratch buffer for the movie body; the header is written only at EndWrite, once the frame
    /// count and size are known.
    /// </summary>
    private Stream? stream;
    private BitStreamWriter? writer;
    /// <summary>
    /// Character IDs start at 1 and grow by three per bitmap: the bits, the shape and the sprite.
    /// </summary>
    private ushort charId = 1;
    /// <summary>
    /// Display depth for the next placed sprite; RemoveObject relies on the previous one being
    /// depth - 1.
    /// </summary>
    private ushort depth = 1;
    private string? classname;
    private ushort frameCount;
    private ushort bitmapCount;
    /// <summary>
    /// Sprite ID placed for the previous bitmap, removed before the next one is placed.
    /// </summary>
    private ushort lastCharId;
    /// <summary>
    /// Whether SwfSize was taken from the first bitmap rather than given by the caller.
    /// </summary>
    private bool sizeFromBitmap;

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageConverter"/> class.
    /// </summary>
    public ImageConverter()
    {
        MinimumFlashVersion = DefaultMinimumFlashVersion;
    }

    /// <summary>
    /// Reads size, animation, loop count and transparency; only GIF images can come back animated
    /// or transparent.
    /// </summary>
    public static ImageInfo GetImageInfo(Image image)
    {
        var result = new ImageInfo
        {
            Height = image.Height,
            Width = image.Width
        };
        if (image.RawFormat.Equals(ImageFormat.Gif))
        {
            if (ImageAnimator.CanAnimate(image))
            {
                result.IsAnimated = true;
                // Loop count is the first two bytes of the GIF loop property.
                if (Array.IndexOf(image.PropertyIdList, 0x5101) >= 0)
                    result.LoopCount = BitConverter.ToInt16(image.GetPropertyItem(0x5101).Value, 0);
            }

            var items = image.PropertyItems;
            if (items.Length > 0)
            {
                foreach (var item in items)
                {
                    // Any transparent-index property marks the whole image as transparent, so the
                    // scan stops at the first match.
                    if (item.Id == 0x5104) // TransparentIndex
                    {
                        result.Transparent = true;
                        break;
                    }
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Creates an SWF file.
    /// </summary>
    /// <param name="className">Name of the class exposed in the flash movie for the bitmap. </param>
    /// <param name="bitmap">The bitmap to generate from.</param>
    /// <param name="outputStream">Output stream to write to.</param>
    /// <param name="useBitmapSmoothClipping">Whether to make flash smoothen the bitmap or use discrete pixels.</param>
    public void CreateSwf(string className, Bitmap bitmap, Stream outputStream, bool useBitmapSmoothClipping = true)
    {
        // Starts a fresh buffer; EndWrite in the finally always emits a complete movie, even if a
        // frame fails partway.
        BeginWrite(className);
        int loopCount = 0;

        try
        {
            var imageInfo = GetImageInfo(bitmap);
            loopCount = imageInfo.LoopCount;
            if (imageInfo.IsAnimated)
            {
                var dimension = new FrameDimension(bitmap.FrameDimensionsList[0]);
                var frameCount = bitmap.GetFrameCount(dimension);
                var delayOffset = 0;
                for (var i = 0; i < frameCount; i++)
                {
                    bitmap.SelectActiveFrame(dimension, i);
                    // The delay property holds one 4-byte value per frame in hundredths of a
                    // second, so frame i reads at offset 4*i; 7 becomes 70 ms.
                    var delay = BitConverter.ToInt32(bitmap.GetPropertyItem(0x5100).Value, delayOffset) * 10;
                    // Delays are raised to at least 100 ms so a frame lasts at least three 30 fps
                    // frames.
                    delay = delay < 100 ? 100 : delay; // Set a minimum of 100, or less than the max frame rate
                    Write(bitmap, delay);
                    delayOffset += 4;
                }
                // The finally block still runs EndWrite after this return.
                return;
            }
            Write(bitmap, 0, useBitmapSmoothClipping);
        }
        finally
        {
            EndWrite(outputStream, loopCount);
        }
    }

    /// <summary>
    /// Each call discards any earlier buffer, so one converter builds one movie at a time.
    /// </summary>
    public void BeginWrite(string? className = null)
    {
        stream = new NativeMemoryStream();
        writer = new BitStreamWriter(stream);
        charId = 1;
        depth = 1;
        frameCount = 0;
        bitmapCount = 0;
        lastCharId = 0;
        if (sizeFromBitmap)
        {
            SwfSize = Size.Empty;
            sizeFromBitmap = false;
        }

        // The file attributes tag is written only when the minimum version is 9 or higher.
        if (MinimumFlashVersion >= 9)
        {//Flash 9 requires an initial fileattributes tag
            var attributes = new Zaldaren.SwfSource.Tags.Control.FileAttributes
            {
                AS3 = false
            };
            writer.Write(attributes);
        }

        classname = className;

        // With a class name the movie holds one bitmap exposed by name; without one, bitmaps are
        // swapped frame by frame.
        if (!string.IsNullOrEmpty(className))
        {
            ASUtility.WriteEmptyClass(className, writer);
        }
    }

    public ushort Write(
        Bitmap bitmap,
        int delay = 0,
        bool useSmoothClipping = true)
    {
        DefineBits? bits = null;
        // The first bitmap sets the movie size when none was given; later bitmaps are scaled to
        // it.
        if (SwfSize == Size.Empty)
        {
            SwfSize = bitmap.Size;
            sizeFromBitmap = true;
        }

        if (CompressionMethod == CompressionMethod.Lossless)
        {
            DefineBits bitsFormat = !UseAlpha ? new DefineBitsLossless() : new DefineBitsLossless2();
            
            bits = bitsFormat;
            // With alpha, indexed bitmaps are redrawn into a new bitmap before encoding; other
            // formats are encoded directly.
            if (UseAlpha && (bitmap.PixelFormat == PixelFormat.Format8bppIndexed ||
                             bitmap.PixelFormat == PixelFormat.Format4bppIndexed ||
                             bitmap.PixelFormat == PixelFormat.Format1bppIndexed))
            {
                using var b = new Bitmap(bitmap, bitmap.Width, bitmap.Height);
                ((DefineBitsLossless?)bits).Data = LosslessBitmapData.FromBitmap(b);
            }
            else
            {
                ((DefineBitsLossless?)bits).Data = LosslessBitmapData.FromBitmap(bitmap);
            }
        }
        else if (CompressionMethod == CompressionMethod.Jpeg)
        {
#pragma warning disable CA1508
            DefineBits bitsFormat = !UseAlpha ? new DefineBitsJpeg2() : new DefineBitsJpeg3();
#pragma warning restore CA1508
            bits = bitsFormat;
            ((DefineBitsJpeg2?)bits).Data = JpegBitmapData.FromBitmap(bitmap, JpegQuality);
        }

        // The bitmap, shape and sprite take three consecutive IDs, in that order.
        bits!.CharacterID = charId++;
        writer!.Write(bits);

        var shape = new DefineShape3
        {
            CharacterID = charId++
        };
        var matrix = new Matrix
        {
            Scale = new PointF(20, 20) //Twips == 20x pixels. Make sure we fill everything.
        };
        var fillstyle = new BitmapFillStyle(bits, useSmoothClipping ? BitmapFillType.ClippedBitmap : BitmapFillType.NonSmoothedClippedBitmap, matrix);
        shape.Shape.FillStyles.Add(fillstyle);

        // Multiply pixels up by 20 because Flash uses Twips for all measurement systems apparently.
        var height = bitmap.Height * 20;
        var width = bitmap.Width * 20;

        // Check size against maximums and split into multiple edges if necessary.
        shape.Shape.Records.Add(new ShapeRecordChange(new Point(0, 0), fillstyle, null, null));
        // Edges are split into steps of at most 65535 twips; a 4000-pixel width is 80000 twips,
        // giving two steps of 65535 and 14465.
        for (var i = 0; i < Math.Ceiling((float)width / UInt16.MaxValue); i++)
        {
            shape.Shape.Records.Add(new ShapeRecordStraight(new Size(Math.Min(UInt16.MaxValue, width - (UInt16.MaxValue * i)), 0)));
        }
        for (var i = 0; i < Math.Ceiling((float)height / UInt16.MaxValue); i++)
        {
            shape.Shape.Records.Add(new ShapeRecordStraight(new Size(0, Math.Min(UInt16.MaxValue, height - (UInt16.MaxValue * i)))));
        }
        // The rectangle is traced right, down, left, then up, so it closes back at the origin.
        for (var i = 0; i < Math.Ceiling((float)width / UInt16.MaxValue); i++)
        {
            shape.Shape.Records.Add(new ShapeRecordStraight(new Size(-Math.Min(UInt16.MaxValue, width - (UInt16.MaxValue * i)), 0)));
        }
        for (var i = 0; i < Math.Ceiling((float)height / UInt16.MaxValue); i++)
        {
            shape.Shape.Records.Add(new ShapeRecordStraight(new Size(0, -Math.Min(UInt16.MaxValue, height - (UInt16.MaxValue * i)))));
        }
        writer.Write(shape);

        var placeObject = new PlaceObject2
        {
            HasCharacterID = true,
            CharacterID = shape.CharacterID,
            Depth = 1
        };

        // Always true after the default above; the scale maps the bitmap onto the movie size, e.g.
        // 200 px into 400 px gives 2.
        if (SwfSize != Size.Empty)
        {
            placeObject.Matrix = new Matrix
            {
                Scale = new PointF((float)SwfSize.Width / bitmap.Width, (float)SwfSize.Height / bitmap.Height)
            };
        }

        var sprite = new DefineSprite
        {
            CharacterID = charId++
        };
        sprite.Tags.Add(placeObject);
        writer.Write(sprite);

        if (!string.IsNullOrEmpty(classname))
        {
            //Only one image so it's safe to keep it on frame 1
            var symbolClass = new SymbolClass();
            // Maps the sprite just written to the class name.
            symbolClass.Mappings.Add(sprite.CharacterID, classname);
            writer.Write(symbolClass);
        }
        else
        {
            if (bitmapCount > 0)
            {
                // Removes the previous sprite so that only the current one stays visible.
                writer.Write(new RemoveObject(lastCharId, (ushort)(depth - 1)));
            }

            writer.Write(new PlaceObject2(sprite.CharacterID, depth++));
            lastCharId = sprite.CharacterID;
        }

        // Frames at 30 fps; 250 ms gives 7 frames (integer division), and zero delay still shows
        // one frame.
        var framesToWrite = Math.Max(1, (30 * delay) / 1000);
        for (var i = 0; i < framesToWrite; i++)
        {
            writer.Write(new ShowFrame());
            frameCount++;
        }

        bitmapCount++;
        return sprite.CharacterID;
    }

    /// <summary>
    /// Places an already written sprite again without redefining it, holding for the given delay.
    /// </summary>
    public void Write(ushort characterId, int delay = 0)
    {
        if (bitmapCount > 0)
        {
            writer!.Write(new RemoveObject(lastCharId, (ushort)(depth - 1)));
        }
        writer!.Write(new PlaceObject2(characterId, depth++));
        lastCharId = characterId;

        var framesToWrite = Math.Max(1, (30 * delay) / 1000);
        for (var i = 0; i < framesToWrite; i++)
        {
            writer.Write(new ShowFrame());
            frameCount++;
        }
    }

    public void EndWrite(Stream outputStream, int loopCount = 0)
    {
        // Loop count 0 adds no action, so the movie repeats the default way.
        if (loopCount > 0)
        {
            //Add action to repeat movie
            var doAction = new DoAction();
            var generator = doAction.GetActionBuilder().GetByteCodeGenerator();
            generator.Emit(new ComplexActionRecord(ActionCode.ConstantPool, (ushort)1, "count"));
            generator.Emit(new ComplexActionRecord(ActionCode.Push, PushType.ConstantIndex, (byte)0));
            generator.Emit(ActionCode.GetVariable);
            generator.Emit(new ComplexActionRecord(ActionCode.Push, PushType.Null));
            generator.Emit(ActionCode.Equals2);
            generator.Emit(ActionCode.Not);
            // The If offsets are byte lengths of the skipped actions; editing the instructions
            // between them means recounting both.
            var trueOffset = (short)14;
            generator.Emit(new ComplexActionRecord(ActionCode.If, trueOffset));
            generator.Emit(new ComplexActionRecord(ActionCode.Push, PushType.ConstantIndex, (byte)0));
            generator.Emit(new ComplexActionRecord(ActionCode.Push, PushType.Int, 0));
            generator.Emit(ActionCode.SetVariable);
            generator.Emit(new ComplexActionRecord(ActionCode.Push, PushType.ConstantIndex, (byte)0));
            generator.Emit(new ComplexActionRecord(ActionCode.Push, PushType.ConstantIndex, (byte)0));
            generator.Emit(ActionCode.GetVariable);
            generator.Emit(ActionCode.Increment);
            generator.Emit(ActionCode.SetVariable);
            generator.Emit(new ComplexActionRecord(ActionCode.Push, PushType.ConstantIndex, (byte)0));
            generator.Emit(ActionCode.GetVariable);
            generator.Emit(new ComplexActionRecord(ActionCode.Push, PushType.Int, loopCount));
            generator.Emit(ActionCode.Less2);
            var falseOffset = (short)7;
            generator.Emit(new ComplexActionRecord(ActionCode.If, falseOffset));
            // Jumps back while the counter is below the loop count; otherwise the movie falls
            // through to Stop on the last frame.
            generator.Emit(new ComplexActionRecord(ActionCode.GotoFrame, frameCount));
            generator.Emit(ActionCode.Stop);
            writer!.Write(doAction);
        }
        writer!.Write(new End());
        writer.Flush();

        var widthInTwips = SwfSize.Width * 20;
        var heightInTwips = SwfSize.Height * 20;
        // The header needs the final frame count and size, so it is built only after every frame
        // is written.
        var header = new SwfHeader(MinimumFlashVersion, 0, new Rectangle(0, 0, widthInTwips, heightInTwips), 30, frameCount);

        SwfHeader.WriteSwf(outputStream, header, stream!);
        // Disposes the buffer and clears it, so BeginWrite must run again before the next movie.
        writer.Close();
        stream!.Dispose();
        stream = null;
    }

    /// <summary>
    /// Creates the SWF.
    /// </summary>
    /// <param name="bitmapFileName">Name of the bitmap file.</param>
    /// <param name="swfFileName">Name of the swf file.</param>
    public void CreateSwf(string className, string bitmapFileName, string swfFileName)
    {
        using var bitmap = (Bitmap)Image.FromFile(bitmapFileName);
        using var fs = System.IO.File.Create(swfFileName);
        CreateSwf(className, bitmap, fs);
    }
}
