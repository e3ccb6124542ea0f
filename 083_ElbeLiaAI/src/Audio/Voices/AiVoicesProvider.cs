using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AI.Audio.Voices;

internal sealed class AiVoicesProvider(IAiConnect aiConnect) : NotifyPropertyChangedSource, IAiVoicesProvider
{
    private List<MyVoice> voices = [];
    private bool isLoaded;
    private MyVoice selectedVoice;

    public event EventHandler VoicesLoaded;

    public IReadOnlyList<MyVoice> Voices => voices;

    /// <summary>
    /// The account voices, then the legacy voices not among them.
    /// </summary>
    public async Task EnsureVoicesLoadedAsync(CancellationToken cancellationToken, bool force = false)
    {
        if (isLoaded && !force)
        {
            return;
        }

        var account = await aiConnect.GetVoicesAsync(cancellationToken).ConfigureAwait(true);
        var legacy = await aiConnect.GetLegacyVoicesAsync(cancellationToken).ConfigureAwait(true);
        var loaded = (account?.Voices ?? []).Where(v => v?.Id is not null).Select(v => new MyVoice(v)).ToList();
        loaded.AddRange((legacy ?? []).Where(v => v?.Id is not null && loaded.All(l => l.Id != v.Id)).Select(v => new MyVoice(v)));
        voices = loaded;
        isLoaded = true;
        // The picked voice stays picked across a reload.
        if (selectedVoice is not null)
        {
            SelectedVoice = voices.FirstOrDefault(v => v.Id == selectedVoice.Id);
        }

        VoicesLoaded?.Invoke(this, EventArgs.Empty);
    }

    public MyVoice GetVoiceOrDefaultById(string voiceId) =>
        voices.FirstOrDefault(v => v.Id == voiceId)
        ?? voices.FirstOrDefault(v => v.Id == AiAudioTtsGenerationData.DefaultVoiceId);

    public MyVoice SelectedVoice
    {
        get => selectedVoice;
        set => SetField(ref selectedVoice, value);
    }

    public bool TrySelectVoice(string voiceId) => TrySelect(voices.FirstOrDefault(v => v.Id == voiceId));

    public bool TrySelectVoiceByPublicId(string publicOwnerId) =>
        TrySelect(string.IsNullOrEmpty(publicOwnerId) ? null : voices.FirstOrDefault(v => v.PublicOwnerId == publicOwnerId));

    private bool TrySelect(MyVoice voice)
    {
        if (voice is null)
        {
            return false;
        }

        SelectedVoice = voice;
        return true;
    }
}
