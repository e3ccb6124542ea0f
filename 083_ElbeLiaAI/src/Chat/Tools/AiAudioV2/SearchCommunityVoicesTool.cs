using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.ThreeSixty.Model;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Audio.AudioV2.Voices;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Args;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Models;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Responses;
using ElbeLia.AI.Chat.Tools.AiAudioV2.Services;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2;

/// <summary>
/// Searches the community voice library with the model's filters; the voices found are remembered
/// so that GenerateAiAudioV2Tool and SetVoiceFavoriteTool can take their PublicVoiceId.
/// </summary>
[Description("Searches the community voice library (voices shared by other users). Returns each voice's PublicVoiceId, name, description, labels, usage, notice period, whether it never expires and whether it's a favorite. Use a PublicVoiceId as VoiceId in GenerateAiAudioV2Tool or SetVoiceFavoriteTool.")]
internal sealed class SearchCommunityVoicesTool : AsyncToolBase<SearchCommunityVoicesToolArgs>
{
    /// <summary>
    /// A search of more words than this that finds nothing is told to retry with fewer.
    /// </summary>
    private const int ShortSearchWordCount = 4;

    private readonly IAiVoicesManager voicesManager;
    private readonly VoiceResolver voiceResolver;

    public override ResponseType ResponseType => ResponseType.Conversation;

    public SearchCommunityVoicesTool(IAiVoicesManager voicesManager, VoiceResolver voiceResolver)
    {
        this.voicesManager = voicesManager;
        this.voiceResolver = voiceResolver;
    }

    protected override async Task<IToolResult> ExecuteAsync(
        string toolCallId,
        SearchCommunityVoicesToolArgs args,
        IUndoGroup undoGroup,
        CancellationToken cancellationToken)
    {
        if (!Features.AiAudioVoicesV2.IsAvailable())
        {
            return ToolResult.Failure(AiAudioFailureMessages.ToolsUnavailable);
        }

        var language = string.IsNullOrWhiteSpace(args.Language) ? null : args.Language.Trim().ToLowerInvariant();
        var accent = string.IsNullOrWhiteSpace(args.Accent) ? null : args.Accent.Trim();
        IReadOnlyList<CommunityVoice> voices;
        try
        {
            if (language is not null || accent is not null)
            {
                // The accents the library filters by, with their languages, come with the voices.
                await voicesManager.EnsureVoicesLoadedAsync(cancellationToken).ConfigureAwait(false);
                var failure = CheckLanguageAndAccent(language, accent);
                if (failure is not null)
                {
                    return ToolResult.Failure(failure);
                }
            }

            voices = await voicesManager.SearchCommunityVoicesAsync(new SharedVoicesParameters
            {
                Search = args.Search?.Trim(),
                Gender = args.Gender,
                Age = args.Age,
                UseCase = args.UseCase,
                Language = language,
                Accent = accent,
                Sort = args.Sort,
            }, cancellationToken).ConfigureAwait(false);
        }
        catch (OperationCanceledException)
        {
            throw;
        }
        catch (Exception)
        {
            return ToolResult.Failure(AiAudioFailureMessages.SearchCommunityVoicesFailed);
        }

        if (voices.Count == 0)
        {
            if (args.Search?.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Length > ShortSearchWordCount)
            {
                return ToolResult.Failure(string.Format(CultureInfo.InvariantCulture, AiAudioFailureMessages.SearchCommunityVoicesLongSearchNoResultsFormat, args.Search));
            }

            if (language is not null)
            {
                return ToolResult.Failure(AiAudioFailureMessages.SearchCommunityVoicesLanguageNoResults);
            }
        }

        voiceResolver.Remember(voices);
        return ToolResult.Success(new SearchCommunityVoicesToolResponse(voices.Select(CommunityVoiceModel.From).ToList()));
    }

    private string CheckLanguageAndAccent(string language, string accent)
    {
        if (language is null)
        {
            return AiAudioFailureMessages.SearchCommunityVoicesAccentNeedsLanguage;
        }

        var accents = voicesManager.Accents;
        var languages = accents.Select(a => a.Language).Where(l => !string.IsNullOrEmpty(l)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        if (!languages.Contains(language, StringComparer.OrdinalIgnoreCase))
        {
            return string.Format(CultureInfo.InvariantCulture, AiAudioFailureMessages.SearchCommunityVoicesUnknownLanguageFormat, language, string.Join(", ", languages));
        }

        var languageAccents = accents.Where(a => string.Equals(a.Language, language, StringComparison.OrdinalIgnoreCase))
            .Select(a => a.Accent).Where(a => !string.IsNullOrEmpty(a)).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        if (accent is not null && !languageAccents.Contains(accent, StringComparer.OrdinalIgnoreCase))
        {
            return string.Format(CultureInfo.InvariantCulture, AiAudioFailureMessages.SearchCommunityVoicesUnknownAccentFormat, accent, language, string.Join(", ", languageAccents));
        }

        return null;
    }
}
