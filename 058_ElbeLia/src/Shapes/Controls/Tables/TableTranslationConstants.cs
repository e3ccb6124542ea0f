/*
 * Defines one read-only string value, shared only within this assembly since the class is
 * internal.
 */
namespace ElbeLia.Shapes.Controls.Tables
{
    static class TableTranslationConstants
    {
        public static readonly string AltText = "AltText";
    }
}
