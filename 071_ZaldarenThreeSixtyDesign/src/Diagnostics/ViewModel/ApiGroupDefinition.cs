namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    /// <summary>
    /// Pairs a group id with the name shown for that group; both are fixed once constructed.
    /// </summary>
    public sealed class ApiGroupDefinition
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
