/*
 * Exposes the PowerPoint open-file filter from the resources and the last import directory, which
 * reads and writes through the shared environment settings.
 */
using ElbeLia.Properties;
using static Zaldaren.Windows.Forms.Instances;

namespace ElbeLia.Import.PowerPoint.Common
{
    public static class ImportSettings
    {
        public static string PowerPointOpenFilter => Resources.PowerPointOpenFilter;

        // Last open import file directory
        public static string PowerPointDirectory
        {
            get => EnvironmentSettings.PowerPointDirectory;
            set => EnvironmentSettings.PowerPointDirectory = value;
        }
    }
}
