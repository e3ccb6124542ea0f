/*
 * Holds a System.Drawing Image, is disposable, and clones into another container.
 */
using System;
using System.Drawing;

namespace Zaldaren
{
    public interface IImageContainer : IDisposable
    {
        Image Image { get; }

        IImageContainer Clone();
    }
}
