/*
 * Shared base for master slides and layouts that extends SlideModel with role, usage count and
 * deletability, plus two flags that apply to only one of the two kinds. The setters are internal,
 * so only code in this assembly fills in the values.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel
{
    internal abstract class BaseLayoutModel : SlideModel
    {
        [Description("The role of the master slide or layout (for example \"Content\" or \"Feedback\").")]
        public string? Role { get; internal set; }

        [Description("Number of content slides using this layout, or using any layout under this master.")]
        public int UseCount { get; internal set; }

        [Description("Whether Storyline would allow deleting this item (unused and not the last master of its role / last layout on its master). Ignores Preserve—see IsPreserved.")]
        public bool CanDelete { get; internal set; }

        [Description("Master only: whether Preserve is set in Storyline. Null for layouts.")]
        public bool? IsPreserved { get; internal set; }

        [Description("Whether the layout shows the title placeholder, when this is a layout.")]
        public bool? ShowTitle { get; internal set; }
    }
}
