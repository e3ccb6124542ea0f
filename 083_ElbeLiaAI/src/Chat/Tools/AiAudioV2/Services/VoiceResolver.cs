using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ElbeLia.AI.Audio.AudioV2.Voices;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Services;

/// <summary>
/// Resolves voice IDs or display names to a select-able <see cref="CardVoice"/>.
/// Accepts display names as well as IDs: name matching is case-insensitive and
/// returns null when a name is ambiguous across distinct voices.
/// Known community voices are remembered for the session in a shared, concurrent map.
/// </summary>
internal sealed class VoiceResolver
{
    private readonly IAiVoicesManager voicesManager;
    /// <summary>
    /// Case-insensitive to match the OrdinalIgnoreCase comparisons used against PublicVoiceId
    /// elsewhere in this class.
    /// </summary>
    private readonly ConcurrentDictionary<string, CommunityVoice> communityVoices = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Initializes a new instance of the <see cref="VoiceResolver"/> class.
    /// </summary>
    /// <param name="voicesManager">Live voices manager that owns all voice state.</param>
    public VoiceResolver(IAiVoicesManager voicesManager)
    {
        this.voicesManager = voicesManager;
    }

    /// <summary>
    /// Remembers community voices listed or returned at this point in the conversation.
    /// </summary>
    /// <param name="voices">Voices to remember.</param>
    public void Remember(IEnumerable<CommunityVoice> voices)
    {
        // Voices without a PublicVoiceId are skipped because that id is the map key; a later voice
        // with the same id replaces the earlier one.
        foreach (CommunityVoice voice in voices.Where(v => !string.IsNullOrEmpty(v.PublicVoiceId)))
        {
            communityVoices[voice.PublicVoiceId] = voice;
        }
    }

    /// <summary>
    /// Resolves a voice for selection:
    /// 1. An already-loaded account or remembered voice instance.
    /// 2. Otherwise, a community voice resolved via search by its static PublicVoiceID.
    /// </summary>
    /// <param name="id">Voice or PublicVoiceID to resolve.</param>
    /// <param name="cancellationToken">Token to cancel the resolution.</param>
    public async Task<CardVoice> ResolveAsync(string id, CancellationToken cancellationToken)
    {
        if (string.IsNullOrWhiteSpace(id))
        {
            return null;
        }

        // Trimming before every lookup lets " id " and "id" resolve the same voice in both the
        // account and community paths.
        id = id.Trim();

        AccountVoice liveVoice = FindAccountVoice(id);
        if (liveVoice != null)
        {
            return liveVoice;
        }

        // A remembered voice already linked to an account voice, or marked favorite, is not
        // returned here and falls through to a fresh search.
        if (communityVoices.TryGetValue(id, out CommunityVoice rememberedVoice)
            && rememberedVoice.AccountVoice == null
            && !rememberedVoice.IsFavorite)
        {
            return rememberedVoice;
        }

        // Not already select-able in this session: resolve the community voice by its
        // static PublicVoiceID.
        var sharedVoicesParameters = new Zaldaren.ThreeSixty.Model.SharedVoicesParameters
        {
            Search = id
        };

        IReadOnlyList<CommunityVoice> matches = await voicesManager.SearchCommunityVoicesAsync(sharedVoicesParameters, cancellationToken).ConfigureAwait(false);

        // Search is free-text, so only an exact, case-insensitive PublicVoiceId match is accepted;
        // partial matches return null.
        CommunityVoice resolved = matches.FirstOrDefault(v => string.Equals(v.PublicVoiceId, id, StringComparison.OrdinalIgnoreCase));
        if (resolved != null)
        {
            Remember([resolved]);
        }

        return resolved;
    }

    /// <summary>
    /// Resolves an already-known voice by ID or unique name without doing network search.
    /// </summary>
    /// <param name="idOrName">Voice ID or display name.</param>
    public CardVoice FindKnownVoice(string idOrName)
    {
        if (string.IsNullOrWhiteSpace(idOrName))
        {
            return null;
        }

        idOrName = idOrName.Trim();
        // Order sets precedence: an account voice beats a remembered community voice, and a name
        // match is tried only when neither id lookup hits.
        return (CardVoice)FindAccountVoice(idOrName)
               ?? communityVoices.GetValueOrDefault(idOrName)
               ?? FindKnownVoiceByName(idOrName);
    }

    /// <summary>
    /// Clears the remembered community voice map (for testing; normally live for the whole session).
    /// </summary>
    public void Reset()
    {
        communityVoices.Clear();
    }

    // Finds account voices by exact ID first. Otherwise, among the account voices sharing
    // the PublicVoiceID, a favourite takes precedence over other instances.
    private AccountVoice FindAccountVoice(string id)
    {
        // An exact Id match wins even when another voice's PublicVoiceId equals the same string.
        AccountVoice exact = voicesManager.AllVoices.FirstOrDefault(v => string.Equals(v.Id, id, StringComparison.OrdinalIgnoreCase));
        if (exact != null)
        {
            return exact;
        }

        // OrderByDescending on a bool puts true first, so a favorite instance is chosen when
        // several share the PublicVoiceId.
        return voicesManager.AllVoices
            .Where(v => string.Equals(v.PublicVoiceId, id, StringComparison.OrdinalIgnoreCase))
            .OrderByDescending(v => v.IsFavorite)
            .FirstOrDefault();
    }

    // Matches known voices by display name (case-insensitive): account voices from the
    // voices manager and community voices resolved in this session. The same PublicVoiceID
    // can exist as multiple instances sharing one display name, so matches count as one voice
    // when they all share the same select URL. A genuine ambiguity (names matching two
    // distinct voices) resolves to null rather than guessing.
    private CardVoice FindKnownVoiceByName(string name)
    {
        List<CardVoice> nameMatches = voicesManager.AllVoices
            .Concat<CardVoice>(communityVoices.Values)
            .Where(v => string.Equals(v.Name?.Trim(), name, StringComparison.OrdinalIgnoreCase))
            .ToList();

        // With no matches the distinct count is 0, so null is returned; two matches with different
        // Urls give 2, also null.
        bool sameVoice = nameMatches.Select(v => v.Url).Distinct(StringComparer.Ordinal).Count() == 1;
        return sameVoice ? nameMatches[0] : null;
    }
}
