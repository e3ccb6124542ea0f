/*
 * Builds a premade voice flagged legacy and past its notice period, converting raw string
 * attributes through VoiceHelper and taking category and warning text from resources.
 */
using System.ComponentModel;
using Images = ElbeLia.AI.Properties.Resources;

namespace ElbeLia.AI.Audio.Voices;

internal sealed class LegacyVoice : MyVoice
{
  public LegacyVoice(string id, string name, string description, string descriptive, string accent, string age, string gender, string language, string useCase)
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
    Category = Images.AiVoiceCategoryPremade;
    IsPremade = true;
    IsLegacy = true;
    IsPastNoticePeriod = true;
    WarningText = Images.AiVoiceNoticePeriodOver;
    WarningTooltip = WarningText;
    // Runs after every other assignment, so GetKeyWords receives a fully populated voice; its
    // results are joined with " | ".
    KeyWords = string.Join(" | ", VoiceHelper.GetKeyWords(this));
  }
}
