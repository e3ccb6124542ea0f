/*
 * Hands out an IImageContext through a single GetImageContext call.
 */
namespace Zaldaren.Drawing.Imaging
{
    public interface IImageContextProvider
    {
        IImageContext GetImageContext();
    }
}
