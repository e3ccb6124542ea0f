/*
 * Defines a pump that writes audio for a given position into a caller-supplied AudioSample buffer,
 * with scale values for the buffer's start and end.
 */
using Zaldaren.Drawing;
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Platform
{
    internal interface IAudioPump : IPump
    {
        unsafe void RenderAudioFrame(AudioSample* targetBuffer, int targetBufferCount, RationalTime position, double scaleBegin, double scaleEnd,
	        void* abortHandle);
    }
}
