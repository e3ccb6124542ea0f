/*
 * Declares the contract for a voice catalogue: it loads account voices, pages through or searches
 * community voices, and keeps favorites, recent voices and the selected voice. The voice lists are
 * read-only properties. They are filled through EnsureVoicesLoadedAsync, whose force flag defaults
 * to false, and IsLoaded and IsError report how loading went. The five events are plain
 * EventHandlers that carry no data, so listeners must re-read the matching property.
 * AccountVoiceType tags where an account voice comes from, and None is its default value.
 */
using Zaldaren.Design.Ai.Audio;
using ElbeLia.AI.Audio.Voices;
using Zaldaren.ThreeSixty.Model;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace ElbeLia.AI.Audio.AudioV2.Voices;

internal enum AccountVoiceType
{
    None,
    Zaldaren,
    Legacy,
    Community,
}

internal interface IAiVoicesManager
{
    event EventHandler? VoicesLoaded;
    event EventHandler? UseVoiceRequested;
    event EventHandler? FavoritesChanged;
    event EventHandler? InProjectRefreshed;
    event EventHandler? RecentVoicesChanged;

    IReadOnlyList<AccountVoice> FavoriteVoices { get; }
    IReadOnlyList<AccountVoice> ZaldarenVoices { get; }
    IReadOnlyList<AccountVoice> LegacyVoices { get; }
    IReadOnlyList<AccountVoice> AllVoices { get; }
    IReadOnlyList<AccountVoice> RecentVoices { get; }
    IReadOnlyList<AiConnectVoiceAccent> Accents { get; }
    bool IsError { get; }
    bool IsLoaded { get; }
    bool AreLegacyVoicesRetired { get; }

    Task EnsureVoicesLoadedAsync(CancellationToken cancellationToken, bool force = false);
    Task<CommunityVoicesPage> GetCommunityVoicesAsync(SharedVoicesParameters parameters, CancellationToken cancellationToken);
    Task<IReadOnlyList<CommunityVoice>> SearchCommunityVoicesAsync(SharedVoicesParameters parameters, CancellationToken cancellationToken);
    Task SetFavoriteAsync(CardVoice voice, bool isFavorite);
    Task UseVoiceAsync(CardVoice voice);
    Task<AccountVoice> GetOrAddAccountVoiceAsync(CardVoice voice);
    /// <summary>
    /// The nullable return means a lookup may find no matching voice.
    /// </summary>
    AccountVoice? FindVoice(AiAudioTtsGenerationData generationData);
    void AddRecentVoice(AccountVoice voice);
    void RefreshIsInProject();
    void SelectVoice(string voiceId);
}
