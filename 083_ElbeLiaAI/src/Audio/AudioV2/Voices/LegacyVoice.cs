/*
 * An account voice built from raw attribute strings, with the expiration date passed to the
 * AccountVoice base. Each attribute goes through VoiceHelper for a display string, and gender,
 * age, use case, language and accent also get parsed filter values. The category is always the
 * premade resource, and keywords are built last from the filled-in instance.
 */
using ElbeLia.AI.Audio.Voices;
using System.ComponentModel;
using System;
namespace ElbeLia.AI.Audio.AudioV2.Voices;

internal sealed class LegacyVoice : AccountVoice
{
    public LegacyVoice(
        string id,
        string name,
        string description,
        string descriptive,
        string accent,
        string age,
        string gender,
        string language,
        string useCase,
        DateTimeOffset expirationDate)
        : base(expirationDate)
    {
        Id = id;
        Name = name;
        Description = description;
        Descriptive = VoiceHelper.GetDescriptive(descriptive);
        Accent = VoiceHelper.GetAccent(accent, true);
        Age = VoiceHelper.GetAge(age);
        Gender = VoiceHelper.GetGender(gender);
        Language = VoiceHelper.GetLanguage(language, true);
        UseCase = VoiceHelper.GetUseCase(useCase);
        GenderValue = VoiceHelper.ParseGender(gender);
        AgeValue = VoiceHelper.ParseAge(age);
        UseCaseValue = VoiceHelper.ParseUseCase(useCase);
        LanguageValue = VoiceHelper.GetLanguageCode(language);
        AccentValue = VoiceHelper.GetAccentValue(accent);
        Category = Properties.Resources.AiVoiceCategoryPremade;
        KeyWords = string.Join(" | ", VoiceHelper.GetKeyWords(this));
    }
}
