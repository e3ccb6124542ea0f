/*
 * Base for commands that supply replacement audio to the modal audio pod. OnExecuteAsync requires
 * the pod and asks the subclass for an asset. It opens that asset's working file in the pod. A
 * null asset means there is nothing further to open.
 */
using System;
using System.Threading.Tasks;

using Zaldaren.Audio.Design.Dialogs;

namespace Zaldaren.Design.Commands;

public abstract class FeedbackFormAudioCommand : AsyncBaseCommand
{
    public override string? ToolTipTitle
        => string.Empty;

    protected AudioPod AudioControl
        => AudioPod.ModalInstance;

    protected override async Task OnExecuteAsync(params object?[]?values)
    {
        if (AudioControl is null)
        {
            // Fails loudly when no modal audio pod exists, before any subclass code runs.
            throw new InvalidOperationException("Audio control is not available");
        }

        IAsset? audioAsset = await GetReplacementAudioAsync().ConfigureAwait(true);

        if (audioAsset is not null)
        {
            AudioControl.OpenFile(audioAsset.WorkingFilename);
        }
    }

    protected override void OnUpdate() { }

    protected abstract Task<IAsset?> GetReplacementAudioAsync();
}
