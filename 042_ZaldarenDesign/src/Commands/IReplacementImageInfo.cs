/*
 * Replacement image details: file, Image, asset, custom name and generation data; it is
 * IDisposable, so its holder disposes it.
 */
using System;
using System.Drawing;
using System.IO;

namespace Zaldaren.Design.Commands
{
    public interface IReplacementImageInfo : IDisposable
    {
        FileInfo FileInfo { get; }
        Image Image { get; }
        IAsset Asset { get; }
        string CustomName { get; }
        IGenerationData GenerationData { get; }
    }
}
