/*
 * Treats a feature prerequisite as met only when the channel id is local, canary or dev, ignoring
 * case.
 */
using System;

namespace Zaldaren.Configuration.Internal
{
    internal sealed class InternalChannelPrerequisite : IFeaturePrerequisite<Static>
    {
        public bool IsMet(IFeaturePrerequisiteCriteria criteria)
        {
            return criteria.ChannelId.Equals("local", StringComparison.OrdinalIgnoreCase) ||
                criteria.ChannelId.Equals("canary", StringComparison.OrdinalIgnoreCase) ||
                criteria.ChannelId.Equals("dev", StringComparison.OrdinalIgnoreCase);
        }

        public string GetStatusDescription(IFeaturePrerequisiteCriteria criteria)
        {
            // For ChannelId "Canary" this gives "Channel is internal (true, ChannelId=Canary)".
            return $"Channel is internal ({IsMet(criteria).ToString().ToLower()}, ChannelId={criteria.ChannelId})";
        }
    }
}
