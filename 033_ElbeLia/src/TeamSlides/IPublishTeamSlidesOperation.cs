/*
 * Publishes team slides asynchronously from the entire project, the selected scene or the selected
 * slides.
 */
using Zaldaren.Design;
using System.Threading.Tasks;

namespace ElbeLia.TeamSlides;

internal interface IPublishTeamSlidesOperation
{
    Task PublishEntireProjectAsync();

    Task PublishSelectedSceneAsync();

    Task PublishSelectedSlidesAsync();
}
