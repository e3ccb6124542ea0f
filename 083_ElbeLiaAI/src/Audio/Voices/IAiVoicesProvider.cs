using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Audio.Voices;

/// <summary>
/// The voices of the user's voice list, loaded once from AI Connect, and the voice picked among them.
/// </summary>
internal interface IAiVoicesProvider : INotifyPropertyChanged
{
    event EventHandler VoicesLoaded;

    IReadOnlyList<MyVoice> Voices { get; }

    /// <summary>
    /// Passing force as true loads the voices again, e.g. after one was added.
    /// </summary>
    Task EnsureVoicesLoadedAsync(CancellationToken cancellationToken, bool force = false);

    /// <summary>
    /// The voice with that id, else the default voice, else null.
    /// </summary>
    MyVoice GetVoiceOrDefaultById(string voiceId);

    MyVoice SelectedVoice { get; set; }

    /// <summary>
    /// Selects the loaded voice with that id; false (selection unchanged) when none has it.
    /// </summary>
    bool TrySelectVoice(string voiceId);

    /// <summary>
    /// Selects the loaded voice added from that owner's public voice; false when none was.
    /// </summary>
    bool TrySelectVoiceByPublicId(string publicOwnerId);
}
