/*
 * Declares a disposable frame source: Seek takes a TimeSpan position, and Current exposes a
 * bitmap.
 */
using System;
using System.Drawing;

namespace Zaldaren.Video.Design.StillFrames
{
    public interface IStillFrameSource : IDisposable
    {
        Bitmap Current { get; }
        void Seek(TimeSpan position);
    }
}
