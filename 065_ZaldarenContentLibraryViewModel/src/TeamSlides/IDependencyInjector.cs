/*
 * Declares the team slides factory. It builds a browser model from a manifest and the connection
 * status, with one entry for starting a new project and another for inserting slides. It also
 * builds a batch downloader for given team templates.
 */
using Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides;
using Zaldaren.ThreeSixty.Model;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Zaldaren.ContentLibrary.ViewModel.TeamSlides;

public interface IDependencyInjector
{
    ITeamSlidesBrowserModel CreateForNewProject(ITeamSlidesManifest teamSlidesManifest, ConnectionStatus connectionStatus);

    ITeamSlidesBrowserModel CreateForInsertSlides(ITeamSlidesManifest teamSlidesManifest, ConnectionStatus connectionStatus);

    ITeamSlidesBatchDownloader Create(Zaldaren.ThreeSixty.Model.ITeamSlides teamSlides, IEnumerable<ITeamTemplate> teamTemplates);
}
