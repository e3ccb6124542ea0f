namespace Zaldaren.Video.Encoder.FFProbe.Xml
{
    using System.IO;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Turns probe XML into ffprobeType while validating it against the schema set. Malformed or
    /// invalid XML yields null, so callers must handle a null result.
    /// </summary>
    internal static class FFprobeTypeDeserializer
    {
        /// <summary>
        /// Deserialize A string of XML From FFProbe into an C# in-memory representation as a ffprobeType.
        /// </summary>
        /// <param name="xml">string formatted as XML coming from FFProbe execution</param>
        /// <param name="schemaSet">Optional used to validate the to be created XmlReader and used to create the in memory representation.
        /// If present Must contain matching schema for the string being deserialized 
        /// If schemaSet is Not-Null but contains an invalid or mismatching schema file then the string deserialization should fail.
        /// </param>
        /// <returns>FFProbe as ffprobeType.</returns>
        public static ffprobeType Deserialize(string xml, XmlSchemaSet schemaSet)
        {
            // Remove Invalid XML Characters From The Input XML
            xml = RemoveInvalidXmlChars(xml);

            // XML Reader Settings
            var readerSettings = MakeXmlReaderSettings(schemaSet);

            // Try to serialize the FFProbe XML to an In-Memory Object Based on the Schema...
            using (var stringReader = new StringReader(xml))
            {
                // Validation runs while the serializer reads. Errors thrown from inside
                // Deserialize can arrive wrapped by XmlSerializer in InvalidOperationException,
                // which is why both exception types below are caught.
                using (var reader = XmlReader.Create(stringReader, readerSettings))
                {
                    var factory = new XmlSerializerFactory();
                    var xmlSerializer = factory.CreateSerializer(typeof(ffprobeType));
                    try
                    {
                        // ReSharper disable once PossibleNullReferenceException
                        var probe = (ffprobeType)xmlSerializer.Deserialize(reader);
                        reader.Close();
                        stringReader.Close();

                        return probe;
                    }
                    catch (XmlException)
                    {
                    }
                    catch (System.InvalidOperationException)
                    {
                    }
                }
            }

            // Default unsuccessful
            return null;
        }

        private static string RemoveInvalidXmlChars(string text)
        {
            // Each char for which XmlConvert.IsXmlChar is false, such as U+0001, is dropped before
            // parsing unless it is part of a valid surrogate pair, since the reader runs with CheckCharacters off.
            return new string(text.Where((c, i) => XmlConvert.IsXmlChar(c) || char.IsSurrogatePair(text, i) || (i > 0 && char.IsSurrogatePair(text, i - 1))).ToArray());
        }

        private static XmlReaderSettings MakeXmlReaderSettings(XmlSchemaSet schemaSet)
        {
            // We Initially Validate The Schema Within The XmlSchemaSet Itself.
            // This Is Because If Someone Uses Their Own Schema This Operation Will Throw.
            schemaSet.ValidationEventHandler -= OnXmlSchemaSetValidationEventHandler;
            schemaSet.ValidationEventHandler += OnXmlSchemaSetValidationEventHandler;

            var readerSettings = new XmlReaderSettings
            {
                CheckCharacters = false,
                ConformanceLevel = ConformanceLevel.Auto,
                Schemas = schemaSet
            };
            readerSettings.ValidationEventHandler += OnXmlReaderSettingsValidationEventHandler;
            // With Schemas set, every node is checked as it is read, and the throwing handler
            // makes the first violation end deserialization.
            readerSettings.ValidationType = ValidationType.Schema;

            return readerSettings;
        }

        private static void OnXmlSchemaSetValidationEventHandler(object sender, ValidationEventArgs e)
        {
            var schemaSet = sender as XmlSchemaSet;
            if (schemaSet != null)
                schemaSet.ValidationEventHandler -= OnXmlSchemaSetValidationEventHandler;
            // Schema-set problems surface as XmlSchemaException, which is kept distinct from the
            // XmlException used for document errors.
            throw new XmlSchemaException(e.Message, e.Exception);
        }

        private static void OnXmlReaderSettingsValidationEventHandler(object sender, ValidationEventArgs e)
        {
            var settings = sender as XmlReaderSettings;
            if (settings != null) settings.ValidationEventHandler -= OnXmlReaderSettingsValidationEventHandler;
            // Rethrown as XmlException so that validation failures end in the same null result as
            // malformed XML.
            throw new XmlException(e.Message, e.Exception);
        }
    }
}
