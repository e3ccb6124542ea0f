/*
 * Static shortcuts that read the main form, task worker, current story file, undo manager, spell
 * checker and current scene or slide from application-wide singletons on every access; nothing is
 * cached here.
 */
using Zaldaren.Design;
using Zaldaren.Design.UI;
using ElbeLia.Forms;
using Zaldaren.Threading;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Spelling;

namespace ElbeLia;

public static class ProgramState
{

    public static exMainForm? MainForm => ZaldarenApplication.MainForm as exMainForm;

    public static AsyncTaskWorker TaskServer => Zaldaren.Threading.TaskServer.GetInstance(Zaldaren.Threading.TaskServer.DefaultInstanceName);

    /// <summary>
    /// Unlike Story, this reads StoryFile without a null check, so it needs an open story file.
    /// </summary>
    public static IUndoManager UndoManager => StoryFile.UndoManager;

    public static Story? Story => StoryFile?.Story;

    /// <summary>
    /// The cast requires the current project file to be a StoryFile or null; any other type makes
    /// the cast throw.
    /// </summary>
    public static StoryFile? StoryFile => (StoryFile?)ProjectFile.Current;

    public static IToolTipProvider? ToolTipProvider => ZaldarenApplication.ToolTipProvider;

    public static SpellChecker? SpellChecker => ZaldarenApplication.SpellChecker;

    public static Stage Stage => MainForm.Stage;

    public static IScene? CurrentScene
    {
        // The setter needs both StoryFile and its Story to be non-null, while the getter returns
        // null for either.
        set => StoryFile.Story.Scene = value;
        get
        {
            if (StoryFile is null) return null;

            if (StoryFile.Story is null) return null;

            return StoryFile.Story.Scene;
        }
    }

    public static ISlide? CurrentSlide

    {
        set => ProjectFile.Current.Project.ShapeContainer = value;
        get
        {
            // Returns null when no project is loaded; otherwise it returns the container's active
            // slide, or null when that is not an ISlide. The setter replaces the container itself.
            if (!ProjectFile.HasProject)
            {
                return null;
            }
            var container = ProjectFile.Current.Project.ShapeContainer;
            return container?.ActiveSlide as ISlide;
        }
    }

}
