/*
 * Exposes a single read-only ApiKey string for Raygun reporting.
 */
namespace Zaldaren.ErrorReporting.Raygun
{
    internal interface IRaygunApiKeyProvider
    {
        string ApiKey { get; }
    }
}
