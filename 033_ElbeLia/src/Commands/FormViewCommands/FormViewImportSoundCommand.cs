/*
 * Attaches sounds the user picks to the current question's interaction and refreshes the form
 * view's sound commands. OnExecute passes the base AddSound result to the static helper, which the
 * record command also calls. The command is shown only while the question has no sound yet.
 */
namespace ElbeLia.Commands.FormViewCommands;

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.Shapes;
using ElbeLia.Commands.TabCommands;

internal sealed class FormViewImportSoundCommand : RibbonSoundFromFileCommand
{
    public static void AddSoundsToInteraction(IEnumerable<ISound> sounds)
    {
        // A null sequence or a missing interaction ends the call before the root slide is touched
        // and before any Guid is written.
        if (sounds is null)
        {
            return;
        }

        var interaction = RibbonTabQuestionCommand.GetInteraction();

        if (interaction is null)
        {
            return;
        }

        Forms.FormView.QuestionControls.QuestionControlBase.EnsureRootSlide();

        foreach (var sound in sounds)
        {
            // Null entries are skipped. Each other sound overwrites SoundGuid and triggers a
            // refresh, so with three sounds only the third one's Guid stays attached.
            if (sound is not null)
            {
                interaction.SoundGuid = sound.Guid;
                RibbonFormViewSoundCommand.DoUpdate();
            }
        }
    }

    /// <summary>
    /// Turns off multiple selection in the inherited import command.
    /// </summary>
    protected override bool AllowMultiSelect => false;

    protected override void OnExecute(params object?[]? values)
    {
        AddSoundsToInteraction(AddSound());
    }

    protected override void OnUpdate()
    {
        Visible = !RibbonFormViewSoundCommand.HasSound;
        Enabled = true;
    }
}
