/*
 * Factory that returns a new, separate TriggerData on every Create call.
 */
using Zaldaren.Design.Triggers;

namespace Zaldaren.Design.DataModel.Triggers
{
    public sealed class TriggerDataFactory : ITriggerDataFactory
    {
        public ITriggerData Create()
        {
            return new TriggerData();
        }
    }
}
