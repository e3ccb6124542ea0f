using Zaldaren.Design.ThreeSixtyDegreeMedia;
using Zaldaren.Windows.Forms.Forms;

namespace ElbeLia.Triggers.Internal.ViewModel;

/// <summary>
/// Reports the main form's current view and whether commands may act on it.
/// </summary>
internal sealed class CurrentViewProvider : ICurrentViewProvider
{
    public int CurrentView => MainFormBase.CurrentView;

    public bool CurrentViewEnabled
    {
        get
        {
            // View 14 is the only one that needs extra checks; every other view is always enabled.
            const int mainFormContentViewBase = 14;
            if (CurrentView != mainFormContentViewBase)
            {
                return true;
            }

            // In that view, commands are enabled only when no media is showing and the 360-degree
            // media editor is in its default or text-editing mode.
            return !CommandConditions.IsMediaShowing
                && CommandConditions.AreModeCommandsEnabled(
                    CommandConditions.Requires.None,
                    ThreeSixtyDegreeMediaEditorMode.Default,
                    ThreeSixtyDegreeMediaEditorMode.EditingText);
        }
    }
}
