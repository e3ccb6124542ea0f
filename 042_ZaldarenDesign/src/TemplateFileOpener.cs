/*
 * Opens a project file so it behaves as a new, unsaved project. If Command.CheckOpenResult rejects
 * the main form's open result, the method returns false before changing anything here. Otherwise
 * it clears the file name, flags the project as new and not a template, and runs
 * EnsureAccessibility. A localization demo file is also removed from the recent list and given a
 * fresh LocalizationProjectId, and analytics records the old and new ids. Listeners are notified
 * only after all of this, and the method returns true.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Forms;
using System.Collections.Generic;

namespace Zaldaren.Design;

public sealed class TemplateFileOpener
{
    private readonly IStandardAnalytics standardAnalytics;

    public TemplateFileOpener(IStandardAnalytics standardAnalytics)
    {
        this.standardAnalytics = standardAnalytics;
    }

    public bool Open(string filePath)
    {
        if (!Command.CheckOpenResult(Command.MainForm.OpenProject(filePath), filePath))
        {
            return false;
        }

        ProjectFile.Current.FileName = string.Empty;
        ProjectFile.Current.UpdateProperties();
        ProjectFile.Current.IsNew = true;
        ProjectFile.Current.IsTemplate = false;

        ProjectFile.Current.Project.EnsureAccessibility();

        if (ProjectFile.Current?.Project is Project { IsLocalizationDemoFile: true } project)
        {
            MainFormBase.Current.RemoveFromMru(filePath);
            // The old id is saved before it is replaced so that the analytics event can report
            // both ids.
            var originalId = project.LocalizationProjectId;
            project.LocalizationProjectId = System.Guid.NewGuid();

            standardAnalytics.Track("Localization Demo File Opened", new Dictionary<string,object>
            {
                ["project_id"] = project.Guid.ToString(),
                ["localization_demo_file_original_id"] = originalId.ToString(),
                ["localization_demo_file_new_id"] = project.LocalizationProjectId.ToString(),
            });
        }

        Command.NotifyCurrentProjectChanged();
        return true;
    }
}
