/*
 * Exposes the PowerPoint open-file filter text from the resources and reads or writes the
 * PowerPoint folder kept in the shared environment settings.
 */
using Zaldaren.Windows.Forms;

namespace ElbeLia.Import.PowerPoint.Studio;

public static class ImportSettings
{
    public static string PowerPointOpenFilter => ElbeLia.Properties.Resources.PowerPointOpenFilter;

    public static string? PowerPointDirectory
    {
        get => Instances.EnvironmentSettings.PowerPointDirectory;
        set => Instances.EnvironmentSettings.PowerPointDirectory = value;
    }
}
