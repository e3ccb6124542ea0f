/*
 * Declares a disposable provider of an image taken from a named file at a millisecond position.
 */
using System;
using System.Drawing;

namespace Zaldaren.Video.Design.StillFrames
{
    public interface IStillFrameProvider : IDisposable
    {
        Image GetStillFrame(string fileName, int milliseconds);
    }
}
