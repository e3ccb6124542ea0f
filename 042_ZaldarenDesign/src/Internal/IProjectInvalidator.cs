/*
 * Exposes a single Invalidate call.
 */
namespace Zaldaren.Design.Internal
{
    internal interface IProjectInvalidator
    {
        void Invalidate();
    }
}
