/*
 * Adapts a GDI+ Metafile to IMetafile. Bounds queries and record playback go straight to the
 * wrapped metafile, and each read of Enumerator builds a new MetafileEnumerator over it.
 */
using System.Drawing;
using System.Drawing.Imaging;
using Zaldaren.Drawing.Imaging.Text.Sources;
using Zaldaren.Model.Text;

namespace Zaldaren.Drawing.Imaging.Text.Metafiles;

public sealed class ImageMetafile : IMetafile
{
    private readonly Metafile metafile;

    public IMetafileEnumerator Enumerator =>
        new MetafileEnumerator(this.metafile);

    public ImageMetafile(Metafile metafile) =>
        this.metafile = metafile;

    /// <summary>
    /// pageUnit is updated to the unit in which the returned bounds are expressed.
    /// </summary>
    public RectangleF GetBounds(ref GraphicsUnit pageUnit) =>
        this.metafile.GetBounds(ref pageUnit);

    public void PlayRecord(EmfPlusRecordType recordType, int flags, int dataSize, byte[] data) =>
        this.metafile.PlayRecord(recordType, flags, dataSize, data);
}
