/*
 * A master slide that can carry its layouts in a Layouts array marked with SchemaIgnore.
 */
using Zaldaren.Design;

namespace ElbeLia.AI.Chat.ProjectModel
{
    internal sealed class MasterSlideModel : BaseLayoutModel
    {
        [SchemaIgnore]
        public LayoutModel[]? Layouts { get; internal set; }
    }
}
