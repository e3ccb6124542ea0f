/*
 * Builds an https URL by joining the subdomain, an optional .eu segment, a TLD chosen by useStage,
 * and pathAndQuery.
 */
namespace Zaldaren.Configuration;

public static class ApiUrlBuilder
{
    public static string Build(string subdomain, string pathAndQuery, bool useStage, bool isEu = false)
    {
        var tld = useStage ? "zone.example" : "com.example";
        var euSegment = isEu ? ".eu" : string.Empty;
        return $"https://{subdomain}{euSegment}.zaldaren.{tld}{pathAndQuery}";
    }
}
