/*
 * Context-menu form of the ribbon delete-rows command, with menu text and visibility tied to the
 * table context.
 */
using ElbeLia.Shared.Properties;

namespace ElbeLia.Commands.TableCommands;

public sealed class MenuTableDeleteRowsCommand : RibbonTableDeleteRowsCommand
{
    public override string Text => Resources.Menu_DeleteRows;

    protected override void OnUpdate()
    {
        base.OnUpdate();
        // Runs after the base update, so visibility here overrides whatever the base set.
        Visible = TableCommandContext.MenuItemsVisible;
    }
}
