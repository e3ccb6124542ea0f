/*
 * Reads the application version string from a presentation's extended file properties, giving null
 * when the part, the properties or the version element is missing.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml;

internal class AppImport
{
    public string ApplicationVersion { get; }

    public AppImport(DocumentFormat.OpenXml.Packaging.PresentationDocument presentationDocument)
    {
        DocumentFormat.OpenXml.ExtendedProperties.Properties appProperties = presentationDocument.ExtendedFilePropertiesPart?.Properties;

        ApplicationVersion = appProperties?.ApplicationVersion?.Text;
    }
}
