/*
 * Frame sink: WriteFrame is called per frame, then Stop once, with progress raised as an event.
 */
using System;
using System.Drawing;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.PublishToMp4;

internal interface IBitmapOutputStream
{
    event EventHandler<EventArgs<EncoderProgressReport>> EncoderProgressReported;

    string OutputPath { get; }

    void WriteFrame(Bitmap frame);

    void Stop();
}
