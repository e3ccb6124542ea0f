/*
 * Insert ribbon tab with access key "N" and the base visibility rules.
 */
#nullable enable


namespace Zaldaren.Design.Commands.Ribbon;

public class RibbonTabInsertCommand : RibbonTabBaseCommand
{
    public RibbonTabInsertCommand()
    {
        QuickAccessKey = "N";
    }

    public override string Text => Properties.Resources.Insert;
}
