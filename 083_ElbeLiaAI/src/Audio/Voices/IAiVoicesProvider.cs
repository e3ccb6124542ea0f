using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Audio.Voices;

/// <summary>
/// The voices of the user's voice list, loaded once from AI Connect.
/// </summary>
internal interface IAiVoicesProvider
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
}
