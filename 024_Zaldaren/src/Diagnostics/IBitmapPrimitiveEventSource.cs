/*
 * Paired start and stop events around bitmap primitive buffer allocation and freeing.
 */
using System;

namespace Zaldaren.Diagnostics;

public interface IBitmapPrimitiveEventSource : IDisposable, IEventSource
{
    void AllocateBufferStart(int bufferSize);
    void AllocateBufferStop();
    void FreeBufferStart();
    void FreeBufferStop();
}
