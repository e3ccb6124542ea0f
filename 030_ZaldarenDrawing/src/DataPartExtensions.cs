/*
 * Wraps the data read from a package part in a new BitmapWrapper, passing true.
 */
namespace Zaldaren.Drawing;

public static class DataPartExtensions
{
    public static BitmapWrapper GetWrappedImage(this Zaldaren.Package.IDataPart dataPart)
    {
        return new BitmapWrapper(dataPart.Read(), true);

    }

    public static BitmapWrapper GetWrappedImage(this Zaldaren.Package.IMediaDataPart dataPart)
    {
        // Reads through the IDataPart interface.
        return new BitmapWrapper(((Zaldaren.Package.IDataPart)dataPart).Read(), true);
    }
}
