/*
 * Keeps the inherited AI sound effect command always enabled and visible in the form view.
 */
namespace ElbeLia.Commands.FormViewCommands;

using System.Diagnostics.CodeAnalysis;
using ElbeLia.Commands.Ai;

internal class FormViewInsertAiSfxCommand : InsertAiSfxCommand
{
    protected override void OnUpdate()
    {
        Enabled = true;
        Visible = true;
    }
}
