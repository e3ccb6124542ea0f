/*
 * A disposable holder that exposes one Image through a getter.
 */
using System;
using System.Drawing;

namespace Zaldaren.Model;

public interface IImageResource : IDisposable
{
    Image Image { get; }
}
