/*
 * Extends the shared start page: it keeps the base class's default new-project links and then adds
 * links for screen recording, an import popup and team slides. When a library section is present
 * it adds a library link, and it ends with two links that run the package content library template
 * and character commands.
 */
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Ribbon.Items.Menuing;
using ElbeLia.Commands;
using ElbeLia.Commands.Slides;
using ElbeLia.Properties;
using ElbeLia.Shared.Properties;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms
{
    public class StartPage : Zaldaren.Windows.Forms.StartPage
    {
        public StartPage(IRecentProjectsPolicy recentProjectsPolicy, StartPageLibrarySection librarySection)
            : base(recentProjectsPolicy, librarySection)
        {
            
        }

        /// <summary>
        /// Created on first use, so the popup exists only after the import link has been clicked
        /// once.
        /// </summary>
        private ImportRibbonPopup ImportMenu => importMenu ??= new ImportRibbonPopup();

        /// <summary>
        /// Gives the override below a way to call the base link builder, so that the default links
        /// come before the added ones.
        /// </summary>
        protected void CreateDefaultProjectLinks()
        {
            base.CreateNewProjectLinks();
        }

        protected override void CreateNewProjectLinks()
        {
            CreateDefaultProjectLinks();

            AddNewProjectLink(StockResources.GetSharedImage(StockImages.RecordScreen), Properties.Resources.StartPageLinkRecordScreen, Command.GetCommand("StartRecording"));

            // The returned control is stored in importLink so that the click handler can anchor
            // the popup to it. The click runs the lambda instead of a command.
            importLink = AddNewProjectLink(Properties.Resources.NewImport, Properties.Resources.StartPageLinkImport, () =>
            {
                // Opens the popup at the link's bottom edge, 13 pixels in from its right edge.
                ImportMenu.ShowStandalone(importLink, new Point(importLink.ClientRectangle.Right - 13, importLink.ClientRectangle.Bottom));
            },true);

            AddNewProjectLink(Shared.Properties.Resources.TeamsSlideWhite16x16, Properties.Resources.StartPageLinkTeamSlides, Command.GetCommand<CreateNewProjectFromTeamSlidesCommand>());

            // The library link depends on the section passed to the constructor and is left out
            // when that section is null.
            if (LibrarySection != null)
            {
                AddLibraryLink(Properties.Resources.LandaraLibrary, Properties.Resources.StartPageLinkLandaraLibrary);    
            }

            AddNewProjectLink(Shared.Properties.Resources.TeamsSlideWhite16x16, Properties.Resources.PackageContentLibraryTemplate, Command.GetCommand<PackageContentLibraryTemplate>());
            AddNewProjectLink(Shared.Properties.Resources.TeamsSlideWhite16x16, Properties.Resources.PackageContentLibraryCharacter, Command.GetCommand<PackageContentLibraryCharacter>());
        }

        private ImportRibbonPopup importMenu;
        private Control importLink;
    }
}
