/*
 * Holds one piece of run text with its script type, language tag and font settings read from the
 * run properties.
 */
using ElbeLia.Import.PowerPoint.OpenXml;
using DAUXt = DocumentFormat.OpenXml.Drawing;

namespace ElbeLia.Import.PowerPoint.Text
{
    internal class ScriptTypeRun
    {
        public string Text { get; }

        public string LanguageTag { get; }

        public ScriptType ScriptType { get; }

        public FontImport FontImport { get; }

        public ScriptTypeRun(DAUXt.RunProperties runProperties, string text, ScriptType scriptType)
        {
            Text = text;
            LanguageTag = runProperties?.Language?.Nullable();
            ScriptType = scriptType;
            // Without run properties, FontImport stays null and LanguageTag is null.
            if (runProperties != null)
            {
                FontImport = new FontImport(runProperties);
            }
        }
    }
}
