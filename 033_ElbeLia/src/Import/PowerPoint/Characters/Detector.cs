/*
 * Wraps an XML node parser and reports whether its node is marked as a character through the
 * boolean "character" attribute.
 */
namespace ElbeLia.Import.PowerPoint.Characters
{
    internal sealed class Detector
    {
        private const string CharacterAttributeName = "character";

        private readonly IXmlNodeParser xmlNodeParser;

        public bool IsCharacter => xmlNodeParser.ParseAttributeAsBool(CharacterAttributeName);

        public Detector(IXmlNodeParser xmlNodeParser)
        {
            this.xmlNodeParser = xmlNodeParser;
        }
    }
}
