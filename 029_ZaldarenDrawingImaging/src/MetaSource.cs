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

    public event EventHandler<MetaSourceDrawEventArgs> Paint;

    public static MetaSource[] FromMetafiles(Metafile[] metafiles, RectangleF location) =>
        metafiles.Select(m => new MetaSource(m, location)).ToArray();

    internal bool HasPaintHandlers => Paint != null;

    internal void OnPaint(MetaSourceDrawEventArgs e) => Paint?.Invoke(this, e);
}
