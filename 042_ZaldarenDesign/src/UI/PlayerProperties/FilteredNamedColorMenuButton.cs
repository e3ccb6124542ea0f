/*
 * Builds the same grouped color menu as the base button, then prunes it: whole groups whose names
 * the subclass returns are removed from the top level, then listed color names are removed from
 * the submenus of the groups that remain. Both filters match against the Name of the object stored
 * in each item's Tag, not against the displayed text. Subclasses only override the two hook
 * methods, and the default hooks exclude nothing.
 */
#nullable disable
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Player;

namespace Zaldaren.Design.UI.PlayerProperties
{
    /// <summary>
    /// A color menu button which can filter which color groups and colors within each group are visible
    /// </summary>
    public abstract class FilteredNamedColorMenuButton : NamedColorMenuButton
    {
        protected FilteredNamedColorMenuButton(List<PlayerColorGroupDef> colorGroupDefinitions)
            : base(colorGroupDefinitions)
        {
        }

        protected override void PopulateMenu()
        {
            // The base menu must be built before anything can be removed. Removing groups first
            // means the per-color pass only visits groups that survive.
            base.PopulateMenu();

            RemoveExcludedColorGroupMenuItems();
            RemoveExcludedColorSchemeColorMenuItems();
        }

        /// <summary>
        /// Override this method to remove color groups from being displayed in the color menu
        /// </summary>
        protected virtual IList<string> GetColorGroupsToExclude() => new string[0];

        /// <summary>
        /// Override this method to remove specific colors from the menu
        /// </summary>
        protected virtual Dictionary<string, IList<string>> GetColorGroupColorsToExclude() => new Dictionary<string, IList<string>>();

        private void RemoveExcludedColorGroupMenuItems()
        {
            var colorGroupsToExclude = GetColorGroupsToExclude();

            // Matches are collected into a list before removal because removing from Items while
            // enumerating it would break the enumeration. The cast assumes every top-level item's
            // Tag is an IPlayerColorSchemeGroup.
            var groupsToRemove = CommandContextMenuStrip.Items.Cast<ToolStripItem>()
                .Where(item => colorGroupsToExclude.Contains(((IPlayerColorSchemeGroup)item.Tag).Name))
                .ToList();

            foreach (var toolStripItem in groupsToRemove)
            {
                CommandContextMenuStrip.Items.Remove(toolStripItem);
            }
        }

        private void RemoveExcludedColorSchemeColorMenuItems()
        {
            var schemaColorsToRemove = GetColorGroupColorsToExclude();

            foreach (ToolStripDropDownItem toolStripMenuItem in CommandContextMenuStrip.Items)
            {
                string groupName = ((IPlayerColorSchemeGroup)((ToolStripItem)toolStripMenuItem).Tag).Name;
                // A group with no entry in the dictionary keeps all of its colors.
                if (!schemaColorsToRemove.TryGetValue(groupName, out var groupToExclude)) continue;

                // Same collect-then-remove pattern as for groups, this time matching each submenu
                // item's Tag as an IPlayerColorSchemeColor by Name.
                var removedItems = ((ToolStripDropDownItem)toolStripMenuItem).DropDownItems.Cast<ToolStripItem>()
                    .Where(subItem => groupToExclude.Contains(((IPlayerColorSchemeColor)subItem.Tag).Name))
                    .ToList();

                foreach (var toolStripItem in removedItems)
                {
                    ((ToolStripDropDownItem)toolStripMenuItem).DropDownItems.Remove(toolStripItem);
                }
            }
        }
    }
}
