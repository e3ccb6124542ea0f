using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Commands.Slides;

namespace ElbeLia.Ribbon.Popups
{
    /// <summary>
    /// The team-slides button's popup: the entries that add the selected slides, the selected scene
    /// or the entire project to the team's slides.
    /// </summary>
    internal sealed class TeamSlidesRibbonPopup : RibbonPopup
    {
        private RibbonMenu? ribbonMenu;

        /// <summary>
        /// The menu is built on the first opening: the popup is made while the commands are being
        /// loaded, before the commands its entries show may stand.
        /// </summary>
        protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
        {
            base.OnBeforePopup(e);
            if (ribbonMenu is not null)
                return;

            ribbonMenu = new RibbonMenu();
            ribbonMenu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonAddSelectedSlidesToTeamSlidesCommand>()));
            ribbonMenu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonAddSelectedSceneToTeamSlidesCommand>()));
            ribbonMenu.Items.Add(new RibbonMenuItem(Command.GetCommand<RibbonAddEntireProjectToTeamSlidesCommand>()));
            Items.Add(ribbonMenu);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                ribbonMenu?.Dispose();
                ribbonMenu = null;
            }
        }
    }
}
