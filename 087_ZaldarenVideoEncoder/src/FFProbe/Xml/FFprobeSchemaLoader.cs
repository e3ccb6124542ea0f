namespace Zaldaren.Video.Encoder.FFProbe.Xml
{
    using System;
    using System.IO;
    using System.Reflection;
    using System.Xml;
    using System.Xml.Schema;

    /// <summary>
    /// XML Schema Loader For FFProbe Schema File.
    /// </summary>
    internal static class FFprobeSchemaLoader
    {
        /// <summary>
        /// This must equal the embedded resource's manifest name, which is the default namespace
        /// plus the folder path. Otherwise Load throws InvalidOperationException.
        /// </summary>
        private const string SchemaResourcePath = "Zaldaren.Video.Encoder.FFProbe.Xml.Schema.FFprobeSchema.xsd";

        /// <summary>
        /// Loads The FFProbe Schema Definition XML Schema From The Assembly's Manifest Resource Section.
        /// The FFProbe Schema Defintion XML Schema is Loaded And Placed Within a Cached Instance of XmlSchemaSet.
        /// Typically This Method Needs To Be Called Only ONE Time Per Application Lifetime
        /// If Using The MediaInfo Utility As It's Computationally Expensive.
        /// </summary>
        /// <returns>Loaded FFProbe Schema Definition XML Schema.</returns>
        public static XmlSchemaSet Load()
        {
            // Every call reads and builds a new set, so callers should keep the returned set
            // instead of loading it for each probe.
            var schema = LoadXmlSchemaFromResource(SchemaResourcePath);

            // Create XmlSchemaSet For Caching
            var schemas = new XmlSchemaSet();

            // Add FFProbe Schema To It
            schemas.Add(schema);

            // Return XmlSchemaSet
            return schemas;
        }

        private static XmlSchema LoadXmlSchemaFromResource(string schemaResourcePath)
        {
            // Because Assembly.GetManifestResourceStream Can Return null Check
            using (var resourceStream = typeof(FFprobeSchemaLoader).Assembly.GetManifestResourceStream(schemaResourcePath))
            {
                if (resourceStream == null)
                {
                    // The resource name is included so a renamed or unembedded schema file is easy
                    // to trace.
                    throw new InvalidOperationException(string.Concat("Schema Stream was not found from path: '", schemaResourcePath, "'!"));
                }

                // Load Schema File From Resource, Use A Lambda For ValidationEventHandler
                return XmlSchema.Read(resourceStream, (sender, args) => {
                    // Any schema warning or error aborts loading instead of returning a partly
                    // read schema.
                    throw new XmlSchemaException(args.Message, args.Exception);
                });
            }
        }
    }
}
