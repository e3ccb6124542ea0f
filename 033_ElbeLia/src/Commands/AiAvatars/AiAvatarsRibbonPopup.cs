/*
 * Ribbon popup hosting one menu that is filled with the insert simulation entries at construction,
 * refreshed before each display and disposed along with the popup.
 */
#nullable enable

using Zaldaren.Ribbon;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands.AiAvatars
{
    public sealed class AiAvatarsRibbonPopup : RibbonPopup
    {
        private readonly RibbonMenu menu;

        public AiAvatarsRibbonPopup()
        {
            this.menu = new RibbonMenu();

            AiAvatarSimulationMenus.PopulateInsertMenu(this.menu);

            this.Items.Add(this.menu);
        }

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            // Refreshes the existing items before the base handler runs, so they are current when
            // the popup opens; the item set itself is not rebuilt.
            this.menu.RefreshItems();
            base.OnBeforePopup(e);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing is false)
            {
                return;
            }
            this.menu.Dispose();
        }
    }
}
