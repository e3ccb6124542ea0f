
/*
 * Holds how one CSS declaration gets its value. The value comes either from a named scheme color
 * passed through a formatter, or from a fixed color definition.
 */
namespace Zaldaren.Bridgewater.Serialization.Css.Transformers
{
    public sealed class DeclarationInfo
    {
        internal string ColorName { get; }

        internal string DeclarationName { get; }

        internal System.Func<TranslatedColor, string> ColorFormatter { get; }

        internal bool Important { get; }

        internal string DefaultColorValue { get; }

        internal DeclarationInfo(string colorName, string declarationName, System.Func<TranslatedColor, string> colorFormatter, bool important = false)
        {
            ColorName = colorName;
            DeclarationName = declarationName;
            ColorFormatter = colorFormatter;
            Important = important;
        }

        /// <summary>
        /// Used for declarations with a fixed value. The formatter returns an empty string, the
        /// color name is empty, and DefaultColorValue holds the definition. The other constructor
        /// leaves DefaultColorValue null.
        /// </summary>
        internal DeclarationInfo(string declarationName, string colorDefinition, bool important = false)
        {
            ColorName = "";
            DeclarationName = declarationName;
            ColorFormatter = _ => "";
            Important = important;
            DefaultColorValue = colorDefinition;
        }
    }
}
