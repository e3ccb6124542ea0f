/*
 * Pairs a license string with its signature as an immutable record.
 */
namespace ElbeLia.OfflineLicense
{
    internal record StorylineLicenseEnvelope(string License, string Signature)
    {
    }
}
