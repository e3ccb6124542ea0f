/*
 * Event data that carries a texture file name, fixed when the object is created.
 */
using System;
namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class TextureEventArgs : EventArgs
{
    public string Filename { get; }
    public TextureEventArgs(string fileName)
    {
        Filename = fileName;
    }
}
