/*
 * Wraps the read-only list of community voices returned by a voice search.
 */
namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Responses;

using System.Collections.Generic;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Models;

internal sealed record SearchCommunityVoicesToolResponse(IReadOnlyList<CommunityVoiceModel> Voices);
