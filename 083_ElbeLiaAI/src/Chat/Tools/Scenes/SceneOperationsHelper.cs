using Zaldaren.Design;
using Zaldaren.Windows.Forms.Forms;

namespace ElbeLia.AI.Chat.Tools.Scenes;

/// <summary>
/// The scene changes of the slide and scene tools.
/// </summary>
internal sealed class SceneOperationsHelper
{
    /// <summary>
    /// Shows the story view (the scenes and their slides), as when the last slide left to show is deleted.
    /// </summary>
    public static void EnsureStoryView()
    {
        if (MainFormBase.Current is Zaldaren.Design.UI.MainForm mainForm)
        {
            if (mainForm.View != Views.Project)
            {
                mainForm.View = Views.Project;
            }
        }
        else
        {
            MainFormBase.CurrentView = Views.Project;
        }
    }
}
