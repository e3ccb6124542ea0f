/*
 * Builds the ribbon menu items offered for a table shape. An insert entry carries a submenu of
 * four directional insert commands. Two delete commands share its unit-operations group, merge and
 * split form a cell group, and select is alone in a table group. Each item wraps a command looked
 * up from the shared UICommands registry, so every call creates new menu objects.
 */
using System.Collections.Generic;
using ElbeLia.Commands.TableCommands;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using static Zaldaren.Windows.Forms.Instances;

namespace ElbeLia.Controls;

internal static class TableShapeMenuItemBuilder
{
    /// <summary>
    /// Group keys assigned to the items; items with the same key share a group.
    /// </summary>
    private static class TableMenuItemGroups
    {
        public const string UnitOperations = "TableUnitOperations";
        public const string CellOperations = "TableCellOperations";
        public const string TableOperations = "TableOperations";
    }

    public static IEnumerable<RibbonMenuItem> GetMenuItems()
    {
        var menuITems = new RibbonMenuItem(UICommands.GetCommand<MenuTableInsertGroupCommand>(), TableMenuItemGroups.UnitOperations);

        var ribbonItemCollection = menuITems.Items;

        // The left, right, above and below insert commands are nested in this submenu under the
        // insert item rather than listed at the top level.
        var ribbonMenu = new RibbonMenu();
        ribbonMenu.Items.Add(new RibbonMenuItem(UICommands.GetCommand<MenuTableFormatInsertLeftCommand>()));
        ribbonMenu.Items.Add(new RibbonMenuItem(UICommands.GetCommand<MenuTableFormatInsertRightCommand>()));
        ribbonMenu.Items.Add(new RibbonMenuItem(UICommands.GetCommand<MenuTableFormatInsertAboveCommand>()));
        ribbonMenu.Items.Add(new RibbonMenuItem(UICommands.GetCommand<MenuTableFormatInsertBelowCommand>()));

        ribbonItemCollection.Add(ribbonMenu);

        // Six top-level items, returned in this order: insert, delete rows, delete columns, merge,
        // split and select.
        return new[]
        {
            menuITems,
            new RibbonMenuItem(UICommands.GetCommand<MenuTableDeleteRowsCommand>(), TableMenuItemGroups.UnitOperations),
            new RibbonMenuItem(UICommands.GetCommand<MenuTableDeleteColumnsCommand>(), TableMenuItemGroups.UnitOperations),
            new RibbonMenuItem(UICommands.GetCommand<MenuTableFormatMergeCellsCommand>(), TableMenuItemGroups.CellOperations),
            new RibbonMenuItem(UICommands.GetCommand<MenuTableFormatSplitCellsCommand>(), TableMenuItemGroups.CellOperations),
            new RibbonMenuItem(UICommands.GetCommand<MenuTableSelectCommand>(), TableMenuItemGroups.TableOperations)
        };
    }
}
