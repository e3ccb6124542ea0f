/*
 * Checks whether the criteria's channel id is beta, ignoring case, and builds a status text from
 * that check.
 */
namespace Zaldaren.Configuration.Internal;

internal sealed class BetaChannelFeaturePrerequisite : IFeaturePrerequisite<Static>
{
    public bool IsMet(IFeaturePrerequisiteCriteria criteria)
        => criteria.ChannelId.ToLowerInvariant() == "beta";

    /// <summary>
    /// Reruns IsMet, so the text ends in lowercase true or false.
    /// </summary>
    public string GetStatusDescription(IFeaturePrerequisiteCriteria criteria)
        => "Channel is beta (" + IsMet(criteria).ToString().ToLower() + ")";
}
