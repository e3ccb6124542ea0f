namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using System.Threading.Tasks;

using global::Zaldaren.Design.ThreeSixtyDegreeMedia;

/// <summary>
/// Close entry of the 360° editor's close dropdown: closes the editor, asking first whether to
/// save when the image was changed.
/// </summary>
internal sealed class RibbonThreeSixtyDegreeCloseCommand : ThreeSixtyDegreeMediaEditorAsyncCommand
{
    public override string Text => Properties.Resources.Close;

    public override string ToolTipTitle => global::Zaldaren.Design.Properties.Resources.ThreeSixtyDegreeMediaCloseTooltip;

    protected override async Task OnExecuteAsync(params object[] values) => await Editor.CloseAsync().ConfigureAwait(true);

    protected override void OnUpdate()
    {
        Visible = true;
        Enabled = CommandConditions.IsSaveAndCloseAvailable;
    }
}
