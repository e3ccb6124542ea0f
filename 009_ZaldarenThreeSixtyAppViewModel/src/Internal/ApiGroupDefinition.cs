/*
 * Pairs a group identifier with the display name shown for it, and both values are fixed at
 * construction and exposed read-only.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal sealed class ApiGroupDefinition
    {
        public ApiGroupDefinitionIds GroupId { get; }
        public string GroupFriendlyName { get; }

        internal ApiGroupDefinition(ApiGroupDefinitionIds groupId, string groupFriendlyName)
        {
            GroupId = groupId;
            GroupFriendlyName = groupFriendlyName;
        }
    }
}
