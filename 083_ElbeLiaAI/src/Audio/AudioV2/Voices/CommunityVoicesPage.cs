/*
 * One page of community voices, plus whether more pages follow.
 */
using System.Collections.Generic;
namespace ElbeLia.AI.Audio.AudioV2.Voices;

internal sealed class CommunityVoicesPage(IReadOnlyList<CommunityVoice> voices, bool hasMore)
{
    public IReadOnlyList<CommunityVoice> Voices { get; } = voices;

    public bool HasMore { get; } = hasMore;
}
