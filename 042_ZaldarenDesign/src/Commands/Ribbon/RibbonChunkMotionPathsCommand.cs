/*
 * Motion paths chunk whose initial visibility follows whether the project rules support motion
 * paths. If no rules are loaded, visibility is left as it is.
 */
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Resources.Properties.Resources;

public sealed class RibbonChunkMotionPathsCommand : RibbonChunkCommand
{
    public RibbonChunkMotionPathsCommand()
    {
        if(ProjectFile.ProjectRules != null)
        {
            Visible = ProjectFile.ProjectRules.SupportsMotionPaths;
        }
    }

    public override string Text => Resources.MotionPaths;
}
