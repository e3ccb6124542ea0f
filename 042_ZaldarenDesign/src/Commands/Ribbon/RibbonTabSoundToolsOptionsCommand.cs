/*
 * Options tab for sound tools, with access key "JS" and the generic options label.
 */
using Zaldaren.Design.Toolbox;

namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTabSoundToolsOptionsCommand : RibbonTabBaseCommand
{
    protected RibbonTabSoundToolsOptionsCommand()
    {
        QuickAccessKey = "JS";
    }

    public override string Text => Properties.Resources.StarOptionsStar;
}
