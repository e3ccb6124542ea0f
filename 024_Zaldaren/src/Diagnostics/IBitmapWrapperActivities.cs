/*
 * Creates activity scopes for bitmap wrapper buffer allocation, freeing and deep copies.
 */
namespace Zaldaren.Diagnostics;

public interface IBitmapWrapperActivities
{
    IActivity AllocateBuffer(long bufferSize, int bufferType, bool encoded);
    IActivity FreeBuffer();
    IActivity DeepCopy();
}
