/*
 * A translation node that can attempt to repair its own id.
 */
namespace Zaldaren.Globalization
{
    public interface IRepairableTranslationNode : ITranslationNode
    {
        void TryRepairingId();
    }
}
