/*
 * An image slot that loads from an Image, a file or an asset, can be cleared, and saves to a file,
 * returning a string.
 */
using Zaldaren.Model;
using System;
using System.Drawing;

namespace Zaldaren.Design.Publish.Player;

public interface IPlayerImage
{
    bool HasImage { get; }
    Size ImageSize { get; }
    void Clear();
    void LoadFromImage(Image image);
    void LoadFromFile(string fileName);
    void LoadFromAsset(IAsset asset);
    string SaveToFile(string fileName, bool html5);
    Guid AssetGuid { get; }
    string AssetName { get; set; }
}
