/*
 * Creates activity scopes for allocating and freeing bitmap primitive buffers.
 */
namespace Zaldaren.Diagnostics;

public interface IBitmapPrimitiveActivities
{
    IActivity AllocateBuffer(int bufferSize);
    IActivity FreeBuffer();
}
