/*
 * Context-menu form of the ribbon delete-columns command, with menu text and visibility tied to
 * the table context.
 */
using ElbeLia.Shared.Properties;

namespace ElbeLia.Commands.TableCommands;

public sealed class MenuTableDeleteColumnsCommand : RibbonTableDeleteColumnsCommand
{
    public override string Text => Resources.Menu_DeleteColumns;

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Runs after the base update, so visibility here overrides whatever the base set.
        Visible = TableCommandContext.MenuItemsVisible;
    }
}
