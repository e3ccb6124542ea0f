using System;
using ElbeLia.Ai.Writer.ViewModel;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Ai
{
    internal static class PromptDescriptionHelper
    {
        /// <summary>
        /// Returns an empty label when there is no prompt key, and throws on a key that has no
        /// entry below.
        /// </summary>
        public static string GetPromptDescription(GeneratedContentItem item)
        {
            if (item.PromptKey is null)
            {
                return string.Empty;
            }
            switch (item.PromptKey)
            {
                case AiConnectPromptKeys.BoldKeyTermsKey:
                    return Resources.AiWriterBoldKeyTerms;
                case AiConnectPromptKeys.ChangeAudienceKey:
                    return Resources.AiWriterChangeAudience;
                case AiConnectPromptKeys.ChangeToneKey:
                    // The tone name is placed into the format string; a missing tone key inserts
                    // an empty string.
                    return string.Format(Resources.AiWriterChangeToneToX, GetToneString(item.ToneKey));
                case AiConnectPromptKeys.ContinueKey:
                    return Resources.AiWriterContinue;
                case AiConnectPromptKeys.CreateBulletedListKey:
                    return Resources.AiWriterBulletedList;
                case AiConnectPromptKeys.CreateAnalogyKey:
                    return Resources.AiWriterCreateAnalogy;
                case AiConnectPromptKeys.CreateHaikuKey:
                    return Resources.AiWriterWriteHaiku;
                case AiConnectPromptKeys.CreateImagePromptKey:
                    return Resources.AiWriterCreateImagePrompt;
                case AiConnectPromptKeys.CreateKeyTakeawaysKey:
                    return Resources.AiWriterCreateKeyTakeaways;
                case AiConnectPromptKeys.CreateScenarioKey:
                    return Resources.AiWriterCreateScenario;
                case AiConnectPromptKeys.ExplainThisKey:
                    return Resources.AiWriterExplainThis;
                case AiConnectPromptKeys.FindSynonymsKey:
                    return Resources.AiWriterFindSynonyms;
                case AiConnectPromptKeys.ImproveWritingKey:
                    return Resources.AiWriterImproveWriting;
                case AiConnectPromptKeys.MakeLongerKey:
                    return Resources.AiWriterMakeLonger;
                case AiConnectPromptKeys.SpellingAndGrammarKey:
                    return Resources.AiWriterFixSpellingGrammar;
                case AiConnectPromptKeys.MakeShorterKey:
                    return Resources.AiWriterMakeShorter;
                case AiConnectPromptKeys.SimplifyKey:
                    return Resources.AiWriterSimplify;
                case AiConnectPromptKeys.SuggestImprovementsKey:
                    return Resources.AiWriterSuggestImprovements;
                case AiConnectPromptKeys.CustomPromptKey:
                    // Custom prompts show the user's own prompt text instead of a resource string.
                    return item.PromptText;
                default:
                    // Any new prompt key must get a case here, or building its label will throw.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Null maps to an empty string, while an unknown tone value throws.
        /// </summary>
        private static string GetToneString(AiConnectToneKeys? toneKey) =>
            toneKey switch
            {
                AiConnectToneKeys.CasualKey => Resources.AiWriterCasual,
                AiConnectToneKeys.ConfidentKey => Resources.AiWriterConfident,
                AiConnectToneKeys.FriendlyKey => Resources.AiWriterFriendly,
                AiConnectToneKeys.ProfessionalKey => Resources.AiWriterProfessional,
                AiConnectToneKeys.StraightforwardKey => Resources.AiWriterStraightforward,
                null => string.Empty,
                _ => throw new ArgumentOutOfRangeException(nameof(toneKey), toneKey, null),
            };
    }
}
