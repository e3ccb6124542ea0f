/*
 * A card voice built from one library voice record. The constructor copies the record's ids, texts
 * and counts, and runs each attribute through VoiceHelper twice: once for a display string and
 * once for a parsed filter value. A voice can be linked to an AccountVoice after construction. Its
 * info panel adds the date added, the clone count and the yearly character usage to the base
 * details.
 */
using ElbeLia.AI.Audio.Voices;
using Zaldaren;
using Zaldaren.Configuration.Internal;
using Zaldaren.ThreeSixty.Model;
using System.ComponentModel;
using System.Globalization;
using System;
using System.Collections.Generic;
namespace ElbeLia.AI.Audio.AudioV2.Voices;

internal sealed class CommunityVoice : CardVoice
{
    /// <summary>
    /// Set from inside the assembly after construction. For a community voice, VoiceExpiration
    /// reads the ExpirationDate of this linked voice; without the link the voice has no expiration
    /// date.
    /// </summary>
    public AccountVoice? AccountVoice { get; internal set; }

    public DateTime DateAdded { get; }

    /// <summary>
    /// Formats the date with the "d" short date pattern of the current UI culture and places it
    /// inside the localized format.
    /// </summary>
    public string DateAddedDisplay => string.Format(Properties.Resources.AiVoiceDateAddedFormat, DateAdded.ToString("d", CultureInfo.CurrentUICulture));

    public long ClonedByCount { get; }

    public string ClonedByCountDescription => string.Format(Properties.Resources.AiVoiceAddedByUsersFormat, VoiceHelper.GetLargeNumberDisplay(ClonedByCount));

    public long UsageCharacterCountOneYear { get; }

    public string UsageCharacterCountOneYearDescription => string.Format(Properties.Resources.AiVoiceCharactersGeneratedFormat, VoiceHelper.GetLargeNumberDisplay(UsageCharacterCountOneYear));

    public string? ImageUrl { get; }

    public override bool IsCommunity => true;

    public CommunityVoice(AiConnectLibraryVoice libraryVoice, IAiVoicesManager manager) : base(manager)
    {
        Id = libraryVoice.VoiceId;
        // The library voice id serves as both the card Id and the public voice id.
        PublicVoiceId = libraryVoice.VoiceId;
        PublicOwnerId = libraryVoice.PublicOwnerId;
        Name = libraryVoice.Name;
        Description = libraryVoice.Description ?? string.Empty;
        Url = libraryVoice.PreviewUrl;
        Category = VoiceHelper.GetCategory(libraryVoice.Category, false);
        CategoryIcon = VoiceHelper.GetCategoryIcon(libraryVoice.Category);
        Gender = VoiceHelper.GetGender(libraryVoice.Gender);
        Age = VoiceHelper.GetAge(libraryVoice.Age);
        Language = VoiceHelper.GetLanguage(libraryVoice.Language, false);
        Accent = VoiceHelper.GetAccent(libraryVoice.Accent, false);
        UseCase = VoiceHelper.GetUseCase(libraryVoice.UseCase);
        GenderValue = VoiceHelper.ParseGender(libraryVoice.Gender);
        AgeValue = VoiceHelper.ParseAge(libraryVoice.Age);
        UseCaseValue = VoiceHelper.ParseUseCase(libraryVoice.UseCase);
        LanguageValue = VoiceHelper.GetLanguageCode(libraryVoice.Language);
        AccentValue = VoiceHelper.GetAccentValue(libraryVoice.Accent);
        Descriptive = VoiceHelper.GetDescriptive(libraryVoice.Descriptive);
        NoticePeriod = libraryVoice.NoticePeriod;
        DateAdded = CommonUtils.EpochToDateTime(libraryVoice.DateUnix);
        ClonedByCount = libraryVoice.ClonedByCount;
        UsageCharacterCountOneYear = libraryVoice.UsageCharacterCountOneYear;
        ImageUrl = libraryVoice.ImageUrl;
        // GetKeyWords receives this instance, so it runs after the attributes above are assigned;
        // its results are joined with " | ".
        KeyWords = string.Join(" | ", VoiceHelper.GetKeyWords(this));
        PostLabels = SharedVoiceLabels.Build(libraryVoice);
        // The partly-unlocalized warning appears whenever the culture setting is not English.
        ShowUnlocalizedWarning = !Zaldaren.Instances.CultureSetting.IsEnglish;
        WarningText = string.Empty;
        WarningTooltip = string.Empty;
    }

    protected override IEnumerable<string> GetInfoPanelDetails()
    {
        foreach (var detail in base.GetInfoPanelDetails())
        {
            yield return detail;
        }

        // These lines come after the base warning and notice period lines. The two count texts
        // have "**" removed, just like the notice description.
        yield return DateAddedDisplay;
        yield return ClonedByCountDescription.Replace("**", string.Empty);
        yield return UsageCharacterCountOneYearDescription.Replace("**", string.Empty);
    }
}
