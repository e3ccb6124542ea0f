using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// One metafile of a shape's export (the picture, its low-resolution or hot state, its text),
/// with how <see cref="Emf2Swf"/> writes it and whether it did.
/// </summary>
public sealed class MetaSource
{
    private MetaSource(Metafile metafile, RectangleF location)
    {
        Metafile = metafile;
        Location = location;
    }

    public Metafile Metafile { get; }

    /// <summary>
    /// Where the shape stands; its size is the movie size when the writer is given none.
    /// </summary>
    public RectangleF Location { get; }

    /// <summary>
    /// Written without loss; otherwise as a JPEG of the export's quality.
    /// </summary>
    public bool Vectored { get; set; }

    /// <summary>
    /// The text layer: its picture comes from the <see cref="Paint"/> handlers when they give one.
    /// </summary>
    public bool Text { get; set; }

    public TextDirection TextDirection { get; set; }

    public string PlainText { get; set; }

    public bool Hotspot { get; set; }

    public PaintLayerEventArgs PaintLayerEventArgs { get; set; }

    /// <summary>
    /// Set by <see cref="Emf2Swf.Add"/>: the source got a sprite in the movie (it had something
    /// to draw). Sprite indexes count the exported sources only.
    /// </summary>
    public bool Exported { get; internal set; }

    /// <summary>
    /// The source is the picture itself (not its border or effects).
    /// </summary>
    public bool Picture { get; set; }

    /// <summary>
    /// Written with its alpha channel kept.
    /// </summary>
    public bool Alpha { get; set; }

    /// <summary>
    /// May be written with lossy compression.
    /// </summary>
    public bool Lossy { get; set; }

    /// <summary>
    /// The picture is taken from an image file already written (SwfFilename) instead of being
    /// drawn from the metafile, scaled by SwfScaleX and SwfScaleY to SwfSize and moved by
    /// PictureOffset.
    /// </summary>
    public bool Swf { get; set; }

    public string SwfFilename { get; set; }

    public float SwfScaleX { get; set; } = 1f;

    public float SwfScaleY { get; set; } = 1f;

    public Size SwfSize { get; set; }

    public Point PictureOffset { get; set; }

    public event EventHandler<MetaSourceDrawEventArgs> Paint;

    public static MetaSource[] FromMetafiles(Metafile[] metafiles, RectangleF location) =>
        metafiles.Select(m => new MetaSource(m, location)).ToArray();

    internal bool HasPaintHandlers => Paint != null;

    internal void OnPaint(MetaSourceDrawEventArgs e) => Paint?.Invoke(this, e);
}
