namespace ElbeLia.Commands.FormViewCommands;

using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;

/// <summary>
/// Records from the microphone and links the recording to the current question.
/// </summary>
internal sealed class FormViewRecordMicCommand : RibbonSoundRecordCommand
{
    public FormViewRecordMicCommand() => 
        Events |= ProjectEvent.CurrentSceneChanged |
                  ProjectEvent.ShapeSelectionChanged;

    protected override void OnExecute(params object?[]? values)
    {
        // Recording runs through the shared record command; the result goes through the same
        // linking path as imported files.
        var sound = Command.GetCommand<RibbonSoundRecordCommand>().AddSound();

        FormViewImportSoundCommand.AddSoundsToInteraction(new[] { sound });
    }

    protected override void OnUpdate()
    {
        Visible = !RibbonFormViewSoundCommand.HasSound;
        Enabled = true;
    }
}
