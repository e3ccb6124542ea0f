/*
 * Bitmap wrapper events: start and stop pairs bracket buffer allocation, deep copy and freeing,
 * while each Construct method and FromHBitmap is a single event, and most of these carry the
 * source's dimensions or length.
 */
using System;

namespace Zaldaren.Diagnostics;

public partial interface IBitmapWrapperEventSource : IDisposable, IEventSource
{
    void AllocateBufferStart(long bufferSize, int bufferType, bool encoded);
    void AllocateBufferStop();
    void ConstructFromImageWrapper(int width, int height);
    void ConstructFromWidthAndHeight(int width, int height);
    void ConstructFromWidthHeightAndPixelFormat(int width, int height, int pixelFormat);
    void ConstructFromByteArray(int length);
    void ConstructFromStream(long streamLength);
    void ConstructFromSerializedData(int dataLength);
    void DeepCopyStart();
    void DeepCopyStop();
    void FreeBufferStart();
    void FreeBufferStop();
    void FromHBitmap();
}
