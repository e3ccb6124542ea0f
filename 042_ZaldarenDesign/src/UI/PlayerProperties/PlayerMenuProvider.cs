/*
 * Rebuilds a players menu from the factory's built-in and user player definitions and loads a
 * definition when its item is activated. ReloadMenu clears the menu, adds one fresh Menu, and
 * fills it with a header plus one item per definition for each non-empty group, built-in first.
 * Each item carries its definition in Tag. OnPlayerSelected reads that Tag back and awaits the
 * load callback given to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Resources.Properties;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.PlayerProperties
{
    using Resources = Zaldaren.Resources.Properties.Resources;
    internal sealed class PlayerMenuProvider
    {
        private readonly IPlayersFactory factory;
        private readonly Func<PlayerDataDefinition, Task> loadPlayerAction;
        private readonly MenuItem playersMenu;

        public PlayerMenuProvider(IPlayersFactory factory, MenuItem playersMenu, Func<PlayerDataDefinition, Task> loadPlayerAction)
        {
            this.factory = factory;
            this.loadPlayerAction = loadPlayerAction;
            this.playersMenu = playersMenu;
        }


        public void ReloadMenu()
        {
            ReloadPlayersMenu();
        }

        void ReloadPlayersMenu()
        {
            // Clearing first means repeated reloads replace the items instead of adding to them.
            playersMenu.Items.Clear();
            var menu = new Menu();
            playersMenu.Items.Add(menu);

            var builtInDefinitions = new List<PlayerDataDefinition>();
            var userDefinitions = new List<PlayerDataDefinition>();

            foreach (var builtInDefinition in factory.GetBuiltInPlayerDefinitions())
            {
                builtInDefinitions.Add(builtInDefinition);
            }


            foreach (var playerDataDefinition in factory.GetUserPlayerDefinitions())
            {
                userDefinitions.Add(playerDataDefinition);
            }

            AddPlayersMenuGroup(Resources.PlayerPropertiesBuiltInMenuText , builtInDefinitions, menu);
            // The user group header appears only when at least one user definition exists. The
            // built-in group relies on the same check inside AddPlayersMenuGroup.
            if (userDefinitions.Count > 0)
            {
                AddPlayersMenuGroup(Resources.PlayerPropertiesCustomMenuText, userDefinitions, menu);
            }
        }

        private void AddPlayersMenuGroup(string groupName, IReadOnlyList<PlayerDataDefinition> players, Menu menu)
        {
            // An empty group adds neither a header nor any items.
            if (players.Count > 0)
            {
                menu.Items.Add(new RibbonMenuItemHeader(groupName));

                foreach (var player in players)
                {
                    // A null definition name shows as empty text. The definition itself travels in
                    // Tag for OnPlayerSelected.
                    var menuItem = new MenuItem
                    {
                        Text = player.Name ?? string.Empty,
                        Tag = player,
                        Checked = false,
                    };

                    menuItem.Activate += OnPlayerSelected;

                    menu.Items.Add(menuItem);
                }
            }
        }

        /// <summary>
        /// This is async void because it is an event handler, so any exception from the load
        /// callback goes to the UI synchronization context rather than to a caller.
        /// </summary>
        private async void OnPlayerSelected(object sender, EventArgs e)
        {
            // Activations from anything other than a MenuItem whose Tag holds a
            // PlayerDataDefinition are ignored.
            if (sender is not MenuItem menuItem)
            {
                return;
            }

            if (menuItem.Tag is not PlayerDataDefinition playerDefinition)
            {
                return;
            }

            // ConfigureAwait(true) resumes on the UI context after the load completes.
            await this.loadPlayerAction.Invoke(playerDefinition).ConfigureAwait(true);
        }
    }
}
