/*
 * Base for ribbon buttons that each apply one marker theme: a subclass names the theme, executing
 * applies it through the editor, and the button is checked while the editor's marker theme matches
 * it.
 */
using System.Threading.Tasks;
using Zaldaren.Design.Commands;
using Zaldaren.Enums;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

internal abstract class RibbonThreeSixtyDegreeMediaMarkerThemeButtonCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    protected abstract ThreeSixtyDegreeMediaMarkerTheme Theme { get; }

    protected RibbonThreeSixtyDegreeMediaMarkerThemeButtonCommand()
    {
        // Only project switches are added to the events this command updates on; history changes
        // are not.
        Events |= ProjectEvent.CurrentProjectChanged;
    }

    protected override async Task OnExecuteAsync(params object[] values)
    {
        await Editor.ChangeThemeAsync(Theme);
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        var theme = Editor?.MarkerTheme;
        // With no editor, theme is null and never equals Theme, so the button is unchecked.
        Checked = theme == Theme;
    }
}
