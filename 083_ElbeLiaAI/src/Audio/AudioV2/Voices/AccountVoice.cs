using System;
using System.Collections.Generic;
using ElbeLia.AI.Audio.Voices;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.AI.Audio.AudioV2.Voices;

/// <summary>
/// A voice in the user's account (Zaldaren, legacy or added from the community library). The
/// labels of the account voice carry its gender, age, accent, language and use case.
/// </summary>
internal class AccountVoice : CardVoice
{
    public AccountVoiceType Type { get; protected set; }

    /// <summary>
    /// Null for a voice that has no cutoff.
    /// </summary>
    public DateTimeOffset? ExpirationDate { get; }

    /// <summary>
    /// The name the voice carries in the community library; null for voices that were not shared.
    /// </summary>
    public string? PublicVoiceName { get; protected set; }

    public override bool IsCommunity => Type == AccountVoiceType.Community;

    public AccountVoice(AiConnectVoice voice, AccountVoiceType type, IAiVoicesManager manager, DateTimeOffset now)
        : base(manager)
    {
        Type = type;
        Id = voice.Id;
        Name = voice.Name;
        Description = voice.Description ?? string.Empty;
        Url = voice.PreviewUrl;
        Category = VoiceHelper.GetCategory(voice.Category, true);
        CategoryIcon = VoiceHelper.GetCategoryIcon(voice.Category);
        IsHighQuality = VoiceHelper.GetIsHighQuality(voice.Category);
        var gender = GetLabel(voice, "gender");
        var age = GetLabel(voice, "age");
        var accent = GetLabel(voice, "accent");
        var language = GetLabel(voice, "language");
        var useCase = GetLabel(voice, "use_case");
        Gender = VoiceHelper.GetGender(gender);
        Age = VoiceHelper.GetAge(age);
        Accent = VoiceHelper.GetAccent(accent, true);
        Language = VoiceHelper.GetLanguage(language, true);
        UseCase = VoiceHelper.GetUseCase(useCase);
        Descriptive = VoiceHelper.GetDescriptive(GetLabel(voice, "descriptive"));
        GenderValue = VoiceHelper.ParseGender(gender);
        AgeValue = VoiceHelper.ParseAge(age);
        UseCaseValue = VoiceHelper.ParseUseCase(useCase);
        LanguageValue = VoiceHelper.GetLanguageCode(language);
        AccentValue = VoiceHelper.GetAccentValue(accent);
        NoticePeriod = voice.Sharing?.NoticePeriod;
        PublicOwnerId = voice.Sharing?.PublicOwnerId;
        PublicVoiceId = voice.Sharing?.OriginalVoiceId;
        PublicVoiceName = voice.Sharing?.Name;
        ExpirationDate = type == AccountVoiceType.Legacy ? LegacyVoices.GetExpirationDate(voice.Id) : null;
        UpdateExpiration(now);
        KeyWords = string.Join(" | ", VoiceHelper.GetKeyWords(this));
    }

    protected AccountVoice(DateTimeOffset expirationDate)
    {
        Type = AccountVoiceType.Legacy;
        ExpirationDate = expirationDate;
    }

    /// <summary>
    /// Marks the voice expired once its cutoff has passed; the warning texts tell the user so.
    /// </summary>
    public void UpdateExpiration(DateTimeOffset now)
    {
        IsExpired = VoiceExpiration.IsExpiredAt(this, now);
        IsExpiring = !IsExpired && ExpirationDate is not null;
        WarningText = IsExpired ? Properties.Resources.AiVoiceNoticePeriodOver : string.Empty;
        WarningTooltip = WarningText;
    }

    public void FillAnalyticsProperties(IDictionary<string, object> properties)
    {
        properties["voice_id"] = Id;
        properties["voice_name"] = Name;
        properties["voice_type"] = Type.ToString();
    }

    private static string GetLabel(AiConnectVoice voice, string key) =>
        voice.Labels is { } labels && labels.TryGetValue(key, out var value) ? value : null;
}
