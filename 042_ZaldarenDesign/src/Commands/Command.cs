using System.Linq;
using Zaldaren.Design.UI;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Forms;
using ZaldarenInstances = Zaldaren.Windows.Forms.Instances;

namespace Zaldaren.Design.Commands;

/// <summary>
/// The design part's way to the program's command set (the UI commands the program loaded) and to
/// its main window: commands by name or class, the current view, and the project events that make
/// the commands waiting for them update.
/// </summary>
public static class Command
{
    private static IUICommands Commands => ZaldarenInstances.UICommands;

    /// <summary>The main window, when it is the design part's main form.</summary>
    public static MainForm MainForm => MainFormBase.Current as MainForm;

    /// <summary>The view the main window shows (see <see cref="Views"/>); setting it switches the view.</summary>
    public static int View
    {
        get => MainFormBase.CurrentView;
        set => MainFormBase.CurrentView = value;
    }

    public static Zaldaren.Windows.Forms.ICommand GetCommand(string name) => Commands?.GetCommand(name);

    public static T GetCommand<T>() => Commands == null ? default : Commands.GetCommand<T>();

    /// <summary>Loads the command classes of the design part's own assembly into the program's command set.</summary>
    public static void LoadExecutingAssemblyCommands() => LoadFromAssembly(typeof(Command).Assembly);

    /// <summary>Loads the command classes of the assembly into the program's command set.</summary>
    public static void LoadFromAssembly(System.Reflection.Assembly assembly) => Commands?.LoadFromAssembly(assembly);

    /// <summary>
    /// True when the project was opened (or the open goes on); false when it failed, which the
    /// author is told, or was cancelled.
    /// </summary>
    public static bool CheckOpenResult(OpenResult result, string fileName)
    {
        if (IsNegativeOpenResult(result))
        {
            Zaldaren.Windows.Forms.MessageBoxEx.ShowError(result == OpenResult.ErrorFileNotFound
                ? string.Format(Zaldaren.Resources.Properties.Resources.FileNotFound, fileName)
                : Zaldaren.Resources.Properties.Resources.ErrorOpeningProject);
        }
        return result == OpenResult.Success || result == OpenResult.Continue;
    }

    /// <summary>
    /// Opens the project file in the main window; with loadExisting the file must already be on disk.
    /// </summary>
    public static OpenResult Open(string fileName, bool loadExisting)
    {
        if (loadExisting && !System.IO.File.Exists(fileName))
        {
            return OpenResult.ErrorFileNotFound;
        }
        return MainForm?.OpenProject(fileName) ?? OpenResult.Unknown;
    }

    /// <summary>True when the open failed.</summary>
    public static bool IsNegativeOpenResult(OpenResult result) =>
        result == OpenResult.Fail || result == OpenResult.Error || result == OpenResult.ErrorFileNotFound;

    public static void SuspendEvents() => Commands?.SuspendEvents();

    public static void ResumeEvents() => Commands?.ResumeEvents();

    /// <summary>Gathers the events; the commands waiting for them update on the next pass.</summary>
    public static void Notify(ProjectEvent events) => Commands?.NotifyEventChanged((uint)events);

    public static void NotifyViewChanged() => Notify(ProjectEvent.ViewChanged);

    public static void NotifyCurrentProjectChanged() => Notify(ProjectEvent.CurrentProjectChanged);

    public static void NotifyCurrentSceneChanged() => Notify(ProjectEvent.CurrentSceneChanged);

    /// <summary>Raised after the commands were told that the current slide changed.</summary>
    public static event System.EventHandler CurrentSlideChanged;

    public static void NotifyCurrentSlideChanged()
    {
        Notify(ProjectEvent.CurrentSlideChanged);
        CurrentSlideChanged?.Invoke(null, System.EventArgs.Empty);
    }

    public static void NotifyZoomChanged() => Notify(ProjectEvent.ZoomChanged);

    public static void NotifyHistoryChanged() => Notify(ProjectEvent.HistoryChanged);

    public static void NotifyClipboardChanged() => Notify(ProjectEvent.ClipboardChanged);

    public static void NotifyShapeSelectionChanged() => Notify(ProjectEvent.ShapeSelectionChanged);

    public static void NotifyShapeEffectChanged() => Notify(ProjectEvent.ShapeEffectChanged);

    public static void NotifySlideTransitionChanged() => Notify(ProjectEvent.SlideTransitionChanged);

    public static void NotifyModeChanged() => Notify(ProjectEvent.ModeChanged);

    public static void NotifyLicenseStateChanged() => Notify(ProjectEvent.LicenseStateChanged);

    public static void NotifyShapeAnimationChanged() => Notify(ProjectEvent.ShapeAnimationChanged);

    public static void NotifyCurrentTimeChanged() => Notify(ProjectEvent.CurrentTimeChanged);

    public static void NotifyTimeManagerChanged() => Notify(ProjectEvent.TimeManagerChanged);

    public static void NotifyVariableReferenceChanged() => Notify(ProjectEvent.VariableReferenceChanged);

    public static void NotifyTriggerChanged() => Notify(ProjectEvent.TriggerChanged);

    public static void NotifyQuickStyleChanged() => Notify(ProjectEvent.QuickStyleChanged);

    public static void NotifyFeatureStateChanged() => Notify(ProjectEvent.FeaturesChanged);

    public static void NotifyGuideChanged() => Notify(ProjectEvent.GuideChanged);

    public static void NotifyProjectSizeChanged() => Notify(ProjectEvent.ProjectSizeChanged);

    public static void NotifyThemeChanged() => Notify(ProjectEvent.ThemeChanged);

    public static void NotifyPlayerPropertiesChanged() => Notify(ProjectEvent.PlayerPropertiesChanged);

    public static void NotifyCurrentLanguageChanged() => Notify(ProjectEvent.CurrentLanguageChanged);

    public static void NotifyPreviewReadyChanged() => Notify(ProjectEvent.PreviewReadyChanged);

    /// <summary>
    /// Saves the current project before it is closed or replaced. True when it may go: it has no
    /// unsaved changes, it was saved, or the author chose not to save it; false when the author
    /// cancelled or the save failed. With <paramref name="prompt"/> the author is asked first.
    /// A project never saved is saved through Save As.
    /// </summary>
    public static bool Save(bool prompt)
    {
        var file = Zaldaren.Design.ProjectFile.Current;
        if (file == null || !file.IsDirty)
            return true;

        if (prompt)
        {
            var result = Zaldaren.Windows.Forms.MessageBoxEx.Show(Zaldaren.Resources.Properties.Resources.ConfirmSaveChanges,
                                           System.Windows.Forms.MessageBoxButtons.YesNoCancel,
                                           System.Windows.Forms.MessageBoxIcon.Warning,
                                           new[]
                                           {
                                               Zaldaren.Design.Properties.Resources.MessageBoxSaveButton,
                                               Zaldaren.Design.Properties.Resources.MessageBoxDontSaveButton,
                                               Zaldaren.Design.Properties.Resources.MessageBoxCancelButton
                                           });
            if (result == System.Windows.Forms.DialogResult.Cancel)
                return false;
            if (result == System.Windows.Forms.DialogResult.No)
                return true;
        }

        if (file.IsNew || string.IsNullOrEmpty(file.FileName))
        {
            GetCommand("SaveAs")?.Execute();
            return !file.IsDirty;
        }

        return file.Save();
    }

    /// <summary>
    /// Tells the author, before the current project is closed, that AI avatars of it are still
    /// being generated (their videos are not in the project yet).
    /// </summary>
    public static void ShowAiAvatarGenerationInProgressIfNeeded()
    {
        var project = Zaldaren.Design.ProjectFile.Current?.Project as IProject;
        if (project != null && project.GetAllShapes().OfType<Zaldaren.Design.Shapes.AiAvatars.AiAvatarVideo>().Any(avatar => avatar.IsGenerating))
        {
            Zaldaren.Windows.Forms.MessageBoxEx.Show(Properties.Resources.AiAvatarGenerationInProgressMessage,
                Properties.Resources.AiAvatarGenerationInProgressTitle, System.Windows.Forms.MessageBoxButtons.OK,
                System.Windows.Forms.MessageBoxIcon.Information, null);
        }
    }
}
