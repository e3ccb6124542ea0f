/*
 * Options tab for movie tools, with access key "JN" and the video options label.
 */
using Zaldaren.Design.Toolbox;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTabMovieToolsOptionsCommand : RibbonTabBaseCommand
{
    protected RibbonTabMovieToolsOptionsCommand()
    {
        QuickAccessKey = "JN";
    }

    public override string Text => Properties.Resources.StarOptionsStarVideo;
}
