/*
 * Builds an IImageContainer either from an existing System.Drawing image or by reading one from a
 * stream.
 */
using Zaldaren.Drawing.Imaging;
using MessagePack;
using System.Drawing.Imaging;
using System.IO;
using Zaldaren.Runtime.Serialization;


namespace Zaldaren.Drawing
{
    public interface IImageContainerFactory
    {
        IImageContainer Create(System.Drawing.Image image);
        IImageContainer Create(Stream stream);
    }
}
