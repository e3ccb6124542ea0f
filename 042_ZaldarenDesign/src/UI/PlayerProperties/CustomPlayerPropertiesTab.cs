/*
 * Abstract player-properties tab that adds what a custom tab must supply to present itself: a
 * chunk name, a button name and image, and a quick-access key.
 */
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Design.Publish.Player;

namespace Zaldaren.Design.UI.PlayerProperties
{
    [ToolboxItem(false)]
    public abstract class CustomPlayerPropertiesTab : BasePlayerPropertiesTab
    {
        public abstract string ChunkName { get; }
        public abstract string ButtonName { get; }
        public abstract Image ButtonImage { get; }
        public abstract string QuickAccesKey { get; }        

        /// <summary>
        /// Chains to the factory constructor with null, so no factory subscription or PlayerData is
        /// set up.
        /// </summary>
        protected CustomPlayerPropertiesTab() : this(null)
        {
            
        }

        protected CustomPlayerPropertiesTab(IPlayersFactory factory) : base(factory)
        {
            
        }
    }
}
