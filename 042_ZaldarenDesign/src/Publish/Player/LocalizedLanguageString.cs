/*
 * Pairs a string id with its text; the converter writes Id as a JSON property name and String as
 * that property's value.
 */
namespace Zaldaren.Design.Publish.Player
{
    public sealed class LocalizedLanguageString
    {
        public string Id { get; set; } = string.Empty;

        public string String { get; set; }

        public LocalizedLanguageString(string id, string value)
        {
            Id = id;
            String = value;
        }
    }
}
