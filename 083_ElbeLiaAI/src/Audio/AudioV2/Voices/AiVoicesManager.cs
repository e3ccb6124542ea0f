using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Design;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AI.Audio.AudioV2.Voices;

/// <summary>
/// The account's voices as AI Connect lists them: Zaldaren, legacy and favourite voices, the ones
/// added from the community library, and the voices used lately in this session.
/// </summary>
internal sealed class AiVoicesManager(IAiConnect aiConnect, TimeProvider timeProvider) : IAiVoicesManager
{
    private List<AccountVoice> favoriteVoices = [];
    private List<AccountVoice> zaldarenVoices = [];
    private List<AccountVoice> legacyVoices = [];
    private List<AccountVoice> accountVoices = [];
    private readonly List<AccountVoice> recentVoices = [];
    private IReadOnlyList<AiConnectVoiceAccent> accents = [];

    public event EventHandler? VoicesLoaded;
    public event EventHandler? UseVoiceRequested;
    public event EventHandler? FavoritesChanged;
    public event EventHandler? InProjectRefreshed;
    public event EventHandler? RecentVoicesChanged;

    public IReadOnlyList<AccountVoice> FavoriteVoices => favoriteVoices;
    public IReadOnlyList<AccountVoice> ZaldarenVoices => zaldarenVoices;
    public IReadOnlyList<AccountVoice> LegacyVoices => legacyVoices;

    /// <summary>
    /// Every voice once, by id: Zaldaren, legacy, favourite, then the other account voices.
    /// </summary>
    public IReadOnlyList<AccountVoice> AllVoices =>
        zaldarenVoices.Concat(legacyVoices).Concat(favoriteVoices).Concat(accountVoices)
                      .GroupBy(v => v.Id).Select(g => g.First()).ToList();

    public IReadOnlyList<AccountVoice> RecentVoices => recentVoices;
    public IReadOnlyList<AiConnectVoiceAccent> Accents => accents;
    public bool IsError { get; private set; }
    public bool IsLoaded { get; private set; }
    public bool AreLegacyVoicesRetired => Voices.LegacyVoices.AreAllExpired(timeProvider.GetUtcNow());

    private static string ResourceId => ProjectFile.Current?.Guid.ToString();

    public async Task EnsureVoicesLoadedAsync(CancellationToken cancellationToken, bool force = false)
    {
        if (IsLoaded && !force)
        {
            return;
        }

        try
        {
            var now = timeProvider.GetUtcNow();
            var favorites = await aiConnect.GetFavoriteVoicesAsync(cancellationToken).ConfigureAwait(true);
            var zaldaren = await aiConnect.GetZaldarenVoicesAsync(cancellationToken).ConfigureAwait(true);
            var legacy = await aiConnect.GetLegacyVoicesAsync(cancellationToken).ConfigureAwait(true);
            var account = await aiConnect.GetVoicesAsync(cancellationToken).ConfigureAwait(true);
            var voiceAccents = await aiConnect.GetVoiceAccentsAsync(cancellationToken).ConfigureAwait(true);

            zaldarenVoices = Create(zaldaren?.Voices, AccountVoiceType.Zaldaren, now);
            legacyVoices = Create(legacy, AccountVoiceType.Legacy, now);
            accountVoices = Create(account?.Voices, AccountVoiceType.Community, now);
            var favoriteIds = new HashSet<string>((favorites?.Voices ?? []).Select(v => v.Id));
            favoriteVoices = AllVoices.Where(v => favoriteIds.Contains(v.Id)).ToList();
            favoriteVoices.AddRange(Create((favorites?.Voices ?? []).Where(v => favoriteVoices.All(f => f.Id != v.Id)).ToArray(),
                AccountVoiceType.Community, now));
            foreach (var voice in AllVoices)
            {
                voice.IsFavorite = favoriteIds.Contains(voice.Id);
            }

            accents = voiceAccents?.Accents ?? [];
            IsLoaded = true;
            IsError = false;
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception)
        {
            IsError = true;
        }

        RefreshIsInProject();
        VoicesLoaded?.Invoke(this, EventArgs.Empty);
    }

    public async Task<CommunityVoicesPage> GetCommunityVoicesAsync(SharedVoicesParameters parameters, CancellationToken cancellationToken)
    {
        var response = await aiConnect.GetSharedVoicesAsync(parameters, cancellationToken).ConfigureAwait(true);
        var voices = (response?.Voices ?? []).Select(libraryVoice =>
        {
            var accountVoice = AllVoices.FirstOrDefault(v => v.PublicVoiceId == libraryVoice.VoiceId);
            return new CommunityVoice(libraryVoice, this)
            {
                AccountVoice = accountVoice,
                IsFavorite = accountVoice?.IsFavorite ?? false,
            };
        }).ToList();

        return new CommunityVoicesPage(voices, response?.HasMore ?? false);
    }

    public async Task<IReadOnlyList<CommunityVoice>> SearchCommunityVoicesAsync(SharedVoicesParameters parameters, CancellationToken cancellationToken)
    {
        var page = await GetCommunityVoicesAsync(parameters, cancellationToken).ConfigureAwait(true);
        return page.Voices;
    }

    /// <summary>
    /// A community voice is added to the favourites under its public id and owner; an account
    /// voice under its own id. The lists are then loaded again.
    /// </summary>
    public async Task SetFavoriteAsync(CardVoice voice, bool isFavorite)
    {
        voice.IsUpdatingFavorite = true;
        try
        {
            if (isFavorite)
            {
                var voiceId = voice is CommunityVoice ? voice.PublicVoiceId : voice.Id;
                await aiConnect.AddToFavoritesAsync(voiceId, voice.PublicOwnerId, voice.Name, voice.Description,
                    voice.PostLabels, ResourceId, CancellationToken.None).ConfigureAwait(true);
            }
            else
            {
                var voiceId = voice is CommunityVoice { AccountVoice: { } account } ? account.Id : voice.Id;
                await aiConnect.RemoveFromFavoritesAsync(voiceId, ResourceId, CancellationToken.None).ConfigureAwait(true);
            }

            voice.IsFavorite = isFavorite;
            await EnsureVoicesLoadedAsync(CancellationToken.None, true).ConfigureAwait(true);
        }
        finally
        {
            voice.IsUpdatingFavorite = false;
        }

        FavoritesChanged?.Invoke(this, EventArgs.Empty);
    }

    public async Task UseVoiceAsync(CardVoice voice)
    {
        var accountVoice = await GetOrAddAccountVoiceAsync(voice).ConfigureAwait(true);
        SelectVoice(accountVoice.Id);
        UseVoiceRequested?.Invoke(accountVoice, EventArgs.Empty);
    }

    public async Task<AccountVoice> GetOrAddAccountVoiceAsync(CardVoice voice)
    {
        switch (voice)
        {
            case AccountVoice accountVoice:
                return accountVoice;
            case CommunityVoice { AccountVoice: { } linked }:
                return linked;
        }

        voice.IsAddingToAccount = true;
        try
        {
            var added = await aiConnect.GetOrAddLibraryVoiceAsync(voice.PublicVoiceId, voice.PublicOwnerId, voice.Name, CancellationToken.None)
                                       .ConfigureAwait(true);
            var accountVoice = new AccountVoice(added, AccountVoiceType.Community, this, timeProvider.GetUtcNow());
            accountVoices.Add(accountVoice);
            if (voice is CommunityVoice communityVoice)
            {
                communityVoice.AccountVoice = accountVoice;
            }

            return accountVoice;
        }
        finally
        {
            voice.IsAddingToAccount = false;
        }
    }

    public AccountVoice? FindVoice(AiAudioTtsGenerationData generationData)
    {
        if (generationData is null)
        {
            return null;
        }

        var voices = AllVoices;
        return voices.FirstOrDefault(v => v.Id == generationData.VoiceId)
               ?? (generationData.PublicVoiceId is { } publicVoiceId ? voices.FirstOrDefault(v => v.PublicVoiceId == publicVoiceId) : null);
    }

    /// <summary>
    /// The voice moves to the front of the recent voices.
    /// </summary>
    public void AddRecentVoice(AccountVoice voice)
    {
        recentVoices.RemoveAll(v => v.Id == voice.Id);
        recentVoices.Insert(0, voice);
        RecentVoicesChanged?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// A voice is in the project when one of the project's audio shapes was generated with it.
    /// </summary>
    public void RefreshIsInProject()
    {
        var project = ProjectFile.Current?.Project;
        var voiceIds = new HashSet<string>(ProjectAudioShapeEnumerator.EnumerateShapes(project)
            .Select(shape => ((shape is IThreeSixtyDegreeMediaMarker marker ? marker.AudioAsset?.Asset : shape.Asset)?.GenerationData
                              as AiAudioTtsGenerationData)?.VoiceId)
            .Where(id => id is not null));
        foreach (var voice in AllVoices)
        {
            voice.IsInProject = voiceIds.Contains(voice.Id);
        }

        InProjectRefreshed?.Invoke(this, EventArgs.Empty);
    }

    /// <summary>
    /// Marks the voice with that id as the selected one of all voices.
    /// </summary>
    public void SelectVoice(string voiceId)
    {
        foreach (var voice in AllVoices)
        {
            voice.IsSelected = voiceId is not null && voice.Id == voiceId;
        }
    }

    private List<AccountVoice> Create(IEnumerable<AiConnectVoice>? voices, AccountVoiceType type, DateTimeOffset now) =>
        (voices ?? []).Where(v => v?.Id is not null).Select(v => new AccountVoice(v, type, this, now)).ToList();
}
