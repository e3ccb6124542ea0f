/*
 * Closed result of a lookup: either Found, carrying an Etag and manifest, or NotFound.
 */
namespace Zaldaren.ThreeSixty.Api.CloudManager;

public abstract record CloudProjectLookup
{
    /// <summary>
    /// Only the nested records can call this private constructor, so Found and NotFound are the
    /// only possible cases.
    /// </summary>
    private CloudProjectLookup()
    {
    }

    public sealed record Found(string Etag, CloudProjectManifest Manifest) : CloudProjectLookup;

    public sealed record NotFound : CloudProjectLookup;
}
