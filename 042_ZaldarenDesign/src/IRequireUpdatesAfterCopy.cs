/*
 * Implemented by objects that need a follow-up call after being copied.
 */
namespace Zaldaren.Design
{
    public interface IRequireUpdatesAfterCopy
    {
        void UpdateAfterCopy();
    }
}
