namespace Zaldaren.Drawing.Imaging.Shapes.Model;

/// <summary>
/// An image object of the metafile: the bytes of an encoded picture file (PNG, JPEG ...) or of a
/// nested metafile.
/// </summary>
public class ImageModel
{
    public byte[] Data { get; }

    /// <summary>The bytes are a whole image file, not raw pixels.</summary>
    public bool IsEncoded { get; }

    public bool IsMetafile { get; }

    public ImageModel(byte[] data, bool isEncoded, bool isMetafile)
    {
        Data = data;
        IsEncoded = isEncoded;
        IsMetafile = isMetafile;
    }
}
