/*
 * Project creation response; only the new project id is read.
 */
namespace Zaldaren.ThreeSixty.Api.Internal.Clients;

internal sealed class CloudManagerCreateProjectResponseBody
{
    public string ProjectId { get; set; }
}
