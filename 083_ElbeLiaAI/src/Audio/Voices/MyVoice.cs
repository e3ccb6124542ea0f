using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AI.Audio.Voices;

/// <summary>
/// A voice of the user's voice list; a premade voice past its notice period carries a warning.
/// </summary>
internal class MyVoice : VoiceBase
{
    private bool isFavorite;

    protected MyVoice()
    {
    }

    public MyVoice(AiConnectVoice voice)
    {
        Id = voice.Id;
        Name = voice.Name;
        Description = voice.Description ?? string.Empty;
        Url = voice.PreviewUrl;
        Category = VoiceHelper.GetCategory(voice.Category, true);
        CategoryIcon = VoiceHelper.GetCategoryIcon(voice.Category);
        IsHighQuality = VoiceHelper.GetIsHighQuality(voice.Category);
        IsPremade = VoiceHelper.GetIsPremade(voice.Category);
        IsLegacy = voice.IsLegacy;
        Source = VoiceHelper.GetSource(voice, true);
        Gender = VoiceHelper.GetGender(GetLabel(voice, "gender"));
        Age = VoiceHelper.GetAge(GetLabel(voice, "age"));
        Accent = VoiceHelper.GetAccent(GetLabel(voice, "accent"), true);
        Language = VoiceHelper.GetLanguage(GetLabel(voice, "language"), true);
        UseCase = VoiceHelper.GetUseCase(GetLabel(voice, "use_case"));
        Descriptive = VoiceHelper.GetDescriptive(GetLabel(voice, "descriptive"));
        NoticePeriod = voice.Sharing?.NoticePeriod;
        PublicVoiceId = voice.Sharing?.OriginalVoiceId;
        PublicOwnerId = voice.Sharing?.PublicOwnerId;
        KeyWords = string.Join(" | ", VoiceHelper.GetKeyWords(this));
    }

    public bool IsPremade { get; protected set; }

    public bool IsLegacy { get; protected set; }

    public bool IsPastNoticePeriod { get; protected set; }

    public string Source { get; protected set; }

    /// <summary>
    /// The id of the public library voice this voice was added from, if any.
    /// </summary>
    public string PublicVoiceId { get; protected set; }

    /// <summary>
    /// The owner of that public library voice, if any.
    /// </summary>
    public string PublicOwnerId { get; protected set; }

    /// <summary>
    /// The name of that public library voice (this voice's name), if any.
    /// </summary>
    public string PublicVoiceName => PublicVoiceId is null ? null : Name;

    public string WarningText { get; protected set; }

    public string WarningTooltip { get; protected set; }

    public bool IsFavorite
    {
        get => isFavorite;
        set => SetField(ref isFavorite, value);
    }

    public void FillAnalyticsProperties(IDictionary<string, object> properties)
    {
        properties["voice_id"] = Id;
        properties["voice_name"] = Name;
    }

    private static string GetLabel(AiConnectVoice voice, string key) =>
        voice.Labels is { } labels && labels.TryGetValue(key, out var value) ? value : null;
}
