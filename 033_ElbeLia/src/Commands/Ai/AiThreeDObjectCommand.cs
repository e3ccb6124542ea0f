/*
 * Opens the AI 3D object dialog, owned by the main form, when the Object3d feature is available.
 */
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using ElbeLia.Ai.ThreeDObjects.View;
using ElbeLia.Properties;

namespace ElbeLia.Commands.Ai;

internal class AiThreeDObjectCommand : AsyncBaseCommand
{
    public override string Text => Resources.GenerateWithAi;

    public override string ToolTipTitle => string.Empty;

    protected override async Task OnExecuteAsync(params object[] values)
    {
        await AiThreeDObjectDialog.ShowDialogAsync(MainForm.Handle).ConfigureAwait(continueOnCapturedContext: true);
    }

    protected override void OnUpdate()
    {
        var available = Features.Object3d.IsAvailable();

        Enabled = available && EditingSlide;
        // With the feature off, the command is hidden. With it on but no slide being edited, it
        // stays visible but disabled.
        Visible = available;
    }
} 
