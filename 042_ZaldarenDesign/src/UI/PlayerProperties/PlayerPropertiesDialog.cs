using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.PlayerProperties
{
    /// <summary>
    /// The player properties dialog: a tab per player property page, over the players factory's
    /// current player. OK saves every tab, Cancel reverts them; either way the close is announced
    /// with <see cref="Messages.DialogClosed"/>.
    /// </summary>
    public partial class PlayerPropertiesDialog : MetroDialog
    {
        private readonly List<(PlayerTabType Type, IBasePlayerPropertiesTab Tab)> tabs = new List<(PlayerTabType, IBasePlayerPropertiesTab)>();
        private readonly TabControl tabControl = new TabControl { Dock = DockStyle.Fill };

        public PlayerPropertiesDialog(IPlayersFactory factory, PlayerTabType? tabType = null)
        {
            Text = string.Format(Zaldaren.Resources.Properties.Resources.PlayerPropertiesDialogTitleX, factory.CurrentPlayer?.Name);
            ClientSize = new System.Drawing.Size(900, 640);
            Controls.Add(tabControl);
            tabControl.BringToFront();

            // The modern player has its own colors and effects page.
            IBasePlayerPropertiesTab colors = (factory.CurrentPlayer as PlayerData)?.PlayerType == "unified"
                ? new PlayerUnifiedColorAndEffectsTab(factory)
                : new PlayerColorAndEffectsTab(factory);
            AddTab(PlayerTabType.ColorsAndEffects, colors, Zaldaren.Design.Properties.Resources.PlayerColorAndEffectsTabColorText);
            AddTab(PlayerTabType.Menu, new Zaldaren.Design.Publish.Player.Toc.View.TocView(factory.CurrentPlayer), Zaldaren.Resources.Properties.Resources.Menu);
            AddTab(PlayerTabType.Resources, new PlayerResourcesTab(factory), Zaldaren.Resources.Properties.Resources.ResourcesText);
            AddTab(PlayerTabType.Glossary, new PlayerGlossaryTab(factory), Zaldaren.Design.Properties.Resources.Tabglossary);
            AddTab(PlayerTabType.TextLabels, new LayoutEditorTextLabels(factory), Zaldaren.Resources.Properties.Resources.TextLabels);
            AddTab(PlayerTabType.Other, new PlayerMiscTab(factory), Zaldaren.Resources.Properties.Resources.Other);

            var selected = tabs.FindIndex(t => t.Type == tabType);
            if (selected >= 0)
                tabControl.SelectedIndex = selected;

        }

        private void AddTab(PlayerTabType type, IBasePlayerPropertiesTab tab, string title)
        {
            tab.LoadData();
            var page = new TabPage(title);
            page.Controls.Add(tab.UserControl);
            tabControl.TabPages.Add(page);
            tabs.Add((type, tab));
        }

        /// <summary>
        /// Shows the dialog over the factory's current player, on the given tab; true when it was
        /// closed with OK (its changes saved).
        /// </summary>
        public static bool Show(IPlayersFactory factory, IFormResponder<PlayerPropertiesDialog> responder = null, PlayerTabType? tabType = null)
        {
            using (var dialog = new PlayerPropertiesDialog(factory, tabType))
            {
                if (responder != null)
                    dialog.Shown += (_, _) => responder.Respond(dialog);

                var result = dialog.ShowDialog() == DialogResult.OK;
                foreach (var (_, tab) in dialog.tabs)
                {
                    if (result)
                        tab.SaveData();
                    else
                        tab.RevertChanges();
                    tab.Disconnect();
                }

                Zaldaren.ApplicationDispatcher.Messages.Dispatch(new Messages.DialogClosed(result));
                return result;
            }
        }
    }
}
