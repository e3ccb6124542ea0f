/*
 * A layout that adds, to the shared layout fields, the id of the master slide that owns it.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    internal sealed class LayoutModel : BaseLayoutModel
    {
        [Description("Id of the content master slide that owns this layout. Correlates with a master in the project's masterSlides.")]
        public string? MasterSlideId { get; internal set; }
    }
}
