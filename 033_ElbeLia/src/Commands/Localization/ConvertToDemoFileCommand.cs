/*
 * Marks the open multi-language project as a localization demo file. It also sets the project
 * file's dirty flag, so the change is written on the next save. OnExecute first checks that a
 * project is open and that it is multi-language. If either check fails, it shows an information
 * message and stops. OnUpdate always sets the command disabled and hidden.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands.Localization;

public class ConvertToDemoFileCommand : BaseCommand
{
    public override string Text => "Convert to Demo File (Debug)";

    public override string ToolTipTitle => "Convert current project to localization demo file";

    protected override void OnExecute(params object[] values)
    {
        // This is null when no project file is current or the file holds no project. The
        // conditional access avoids dereferencing a missing ProjectFile.Current.
        var project = ProjectFile.Current?.Project;

        if (project == null)
        {
            MessageBoxEx.ShowInformation("No project is currently open.");
            return;
        }

        if (!project.IsMultiLanguageProject)
        {
            MessageBoxEx.ShowInformation("Project must be a multi-language project to convert to demo file.");
            return;
        }

        project.IsLocalizationDemoFile = true;
        // Only the in-memory flag changes here. Setting IsDirty is what marks the file as needing
        // a save.
        ProjectFile.Current.IsDirty = true;

        MessageBoxEx.ShowInformation("Project converted to demo file. Save the project to persist changes.\n\n" +
                                    "Demo file restrictions:\n" +
                                    "- Cannot translate (initiate new translations)\n" +
                                    "- Can only publish to Review 360\n" +
                                    "- Cannot be imported into other projects\n" +
                                    "- New localization ID will be generated on next open\n\n" +
                                    "The LocalizationDemo manifest feature will be automatically added when you save.");
    }

    protected override void OnUpdate()
    {
        Enabled = false;
        Visible = false;
    }
}
