/*
 * Unit of queued work, run through its single Run method.
 */
namespace Zaldaren.Caching
{
    public interface IQueueMessage
    {
        void Run();
    }
}
