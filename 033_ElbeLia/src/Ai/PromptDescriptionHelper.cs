/*
 * Turns a generated content item's prompt key into the localized text shown as its description. A
 * null key yields an empty string, and a Custom key yields the item's own prompt text. Change Tone
 * fills a tone name into a format string through GetToneString, and every other listed key maps to
 * one fixed resource string. Any key not listed throws.
 */
using System;
using ElbeLia.Ai.Writer.ViewModel;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Model;

namespace ElbeLia.Ai
{
    internal static class PromptDescriptionHelper
    {
        public static string GetPromptDescription(GeneratedContentItem item)
        {
            // Items with no prompt key get an empty description instead of an exception.
            if (item.PromptKey is null)
            {
                return string.Empty;
            }
            switch (item.PromptKey)
            {
                case AiConnectPromptKeys.BoldKeyTerms:
                    return Resources.AiWriterBoldKeyTerms;
                case AiConnectPromptKeys.ChangeAudience:
                    return Resources.AiWriterChangeAudience;
                case AiConnectPromptKeys.ChangeTone:
                    // The tone name goes into the resource's placeholder. A null ToneKey puts an
                    // empty string there, so the text still formats but names no tone.
                    return string.Format(Resources.AiWriterChangeToneToX, GetToneString(item.ToneKey));
                case AiConnectPromptKeys.Continue:
                    return Resources.AiWriterContinue;
                case AiConnectPromptKeys.CreateBulletedList:
                    return Resources.AiWriterBulletedList;
                case AiConnectPromptKeys.CreateAnalogy:
                    return Resources.AiWriterCreateAnalogy;
                case AiConnectPromptKeys.CreateHaiku:
                    return Resources.AiWriterWriteHaiku;
                case AiConnectPromptKeys.CreateImagePrompt:
                    return Resources.AiWriterCreateImagePrompt;
                case AiConnectPromptKeys.CreateKeyTakeaways:
                    return Resources.AiWriterCreateKeyTakeaways;
                case AiConnectPromptKeys.CreateScenario:
                    return Resources.AiWriterCreateScenario;
                case AiConnectPromptKeys.Explain:
                    return Resources.AiWriterExplainThis;
                case AiConnectPromptKeys.FindSynonyms:
                    return Resources.AiWriterFindSynonyms;
                case AiConnectPromptKeys.Improve:
                    return Resources.AiWriterImproveWriting;
                case AiConnectPromptKeys.Lengthen:
                    return Resources.AiWriterMakeLonger;
                case AiConnectPromptKeys.Proofread:
                    return Resources.AiWriterFixSpellingGrammar;
                case AiConnectPromptKeys.Shorten:
                    return Resources.AiWriterMakeShorter;
                case AiConnectPromptKeys.Simplify:
                    return Resources.AiWriterSimplify;
                case AiConnectPromptKeys.SuggestImprovements:
                    return Resources.AiWriterSuggestImprovements;
                case AiConnectPromptKeys.Custom:
                    // Custom prompts have no fixed resource text, so the item's own prompt text is
                    // returned as it stands.
                    return item.PromptText;
                default:
                    // A key value not handled above, such as a newly added enum member, fails here
                    // instead of showing a blank description.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Maps a tone key to its localized name. Null maps to an empty string, and any other
        /// unlisted value throws, naming the argument and its value.
        /// </summary>
        private static string GetToneString(AiConnectToneKeys? toneKey) =>
            toneKey switch
            {
                AiConnectToneKeys.Casual => Resources.AiWriterCasual,
                AiConnectToneKeys.Confident => Resources.AiWriterConfident,
                AiConnectToneKeys.Friendly => Resources.AiWriterFriendly,
                AiConnectToneKeys.Professional => Resources.AiWriterProfessional,
                AiConnectToneKeys.Straightforward => Resources.AiWriterStraightforward,
                null => string.Empty,
                _ => throw new ArgumentOutOfRangeException(nameof(toneKey), toneKey, null),
            };
    }
}
