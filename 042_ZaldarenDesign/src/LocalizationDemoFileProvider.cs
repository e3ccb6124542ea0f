/*
 * Reports whether the current project is a localization demo file, or false when there is no
 * current file or project.
 */
using Zaldaren.Configuration;

namespace Zaldaren.Design
{
    internal sealed class LocalizationDemoFileProvider : ILocalizationDemoFileProvider
    {
        public bool IsCurrentProjectDemoFile()
        {
            return ProjectFile.Current?.Project?.IsLocalizationDemoFile ?? false;
        }
    }
}
