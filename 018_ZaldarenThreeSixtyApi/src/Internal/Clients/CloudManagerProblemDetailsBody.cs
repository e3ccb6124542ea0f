/*
 * Error body shape: a code plus typed params, either of which may be null.
 */
namespace Zaldaren.ThreeSixty.Api.Internal.Clients;

internal sealed class CloudManagerProblemDetailsBody<TParams> where TParams : class
{
    public string ErrorCode { get; set; }
    public TParams Params { get; set; }
}
