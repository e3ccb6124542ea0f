/*
 * Audio ribbon tab, which adds only its label to the base tab behavior.
 */
#nullable enable

using Zaldaren.Audio;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class RibbonTabAudioCommand : RibbonTabBaseCommand
{
    internal RibbonTabAudioCommand()
    {
    }

    public override string Text => Zaldaren.Resources.Properties.Resources.Audio;
}
