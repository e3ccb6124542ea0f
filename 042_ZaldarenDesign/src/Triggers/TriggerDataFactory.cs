/*
 * Default factory: each Create call returns a fresh TriggerData.
 */
namespace Zaldaren.Design.Triggers
{
    public sealed class TriggerDataFactory : ITriggerDataFactory
    {
        public ITriggerData Create()
        {
            return new TriggerData();
        }
    }
}
