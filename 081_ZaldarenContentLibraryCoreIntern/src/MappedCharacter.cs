/*
 * Immutable pair linking a character's perpetual id to its subscription id. Both values are set
 * once by the internal constructor, exposed read-only and not null-checked.
 */
namespace Zaldaren.ContentLibrary.Core.Internal
{
    internal sealed class MappedCharacter
    {
        private readonly string perpetualId;
        private readonly string subscriptionId;

        public string PerpetualId => perpetualId;

        public string SubscriptionId => subscriptionId;

        internal MappedCharacter(string perpetualId, string subscriptionId)
        {
            this.perpetualId = perpetualId;
            this.subscriptionId = subscriptionId;
        }
    }
}
