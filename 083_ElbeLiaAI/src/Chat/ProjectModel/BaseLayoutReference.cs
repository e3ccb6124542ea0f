/*
 * Light reference to a master slide or layout by id, display name and role, filled in either by an
 * initializer or by copying from an IBaseLayout.
 */
using Zaldaren.Design;
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    internal sealed class BaseLayoutReference
    {
        [Description("The id of the master slide or layout")]
        public string Id { get; set; } = null!;

        [Description("The display name of the master slide or layout")]
        public string DisplayName { get; set; } = null!;

        [Description("The role of the master slide or layout (for example \"Content\" or \"Feedback\")")]
        public string? Role { get; set; }

        public BaseLayoutReference()
        {

        }

        /// <summary>
        /// Id comes from the layout's UniqueKey, not from its Name, which becomes DisplayName
        /// instead.
        /// </summary>
        public BaseLayoutReference(IBaseLayout baseLayout)
        {
            Id = baseLayout.UniqueKey;
            DisplayName = baseLayout.Name;
            Role = baseLayout.Role;
        }
    }
}
