/*
 * Video options chunk with quick-access key "J". Its tooltip comes from the shared resource
 * assembly and its caption from the design resources, and executing does nothing.
 */
using Zaldaren.Design.Properties;

namespace Zaldaren.Design.Commands.Ribbon;

using Resources = Zaldaren.Design.Properties.Resources;

public sealed class RibbonChunkMovieOptionsCommand : RibbonChunkCommand
{
    internal RibbonChunkMovieOptionsCommand()
    {
        QuickAccessKey = "J";
    }
    public override string Text => Resources.VideoOptions;

    public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.MovieOptionsToolTip;

    protected override void OnExecute(params object[] values)
    {

    }
}
