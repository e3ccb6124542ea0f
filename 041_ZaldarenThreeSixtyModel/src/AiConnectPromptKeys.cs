using Zaldaren.Configuration;

namespace Zaldaren.ThreeSixty.Model{

    /// <summary>
    /// Defines prompt keys available in AI Assistants
    /// This MUST match up with the JS prompts, because it is sent down to the 
    /// Assistants and the keys are what tells them what to do.
    /// </summary>
    public enum AiConnectPromptKeys
    {
        /// <summary>
        /// The ApiString values are the keys sent to the assistants, so they have to match the
        /// script side exactly.
        /// </summary>
        [ApiString("addEmojis")]AddEmojis,
        [ApiString("boldKeyTerms")]BoldKeyTerms,
        [ApiString("brainstormAboutTopic")]BrainstormAboutTopic,
        [ApiString("changeAudience")]ChangeAudience,
        [ApiString("changeTone")]ChangeTone,
        [ApiString("continue")]Continue,
        [ApiString("convertToBulletList")]ConvertToBulletList,
        [ApiString("convertToTable")]ConvertToTable,
        [ApiString("createAnalogy")]CreateAnalogy,
        [ApiString("createBulletedList")]CreateBulletedList,
        [ApiString("createHaiku")]CreateHaiku,
        [ApiString("createImagePrompt")]CreateImagePrompt,
        [ApiString("createKeyTakeaways")]CreateKeyTakeaways,
        [ApiString("createNumberedList")]CreateNumberedList,
        [ApiString("createScenario")]CreateScenario,
        /// <summary>
        /// Custom and User keys are sent through to the assistants the same way as the fixed
        /// actions.
        /// </summary>
        [ApiString("custom")]Custom,
        [ApiString("explain")]Explain,
        [ApiString("findExample")]FindExample,
        [ApiString("findLinks")]FindLinks,
        [ApiString("findQuote")]FindQuote,
        [ApiString("findSynonyms")]FindSynonyms,
        [ApiString("improve")]Improve,
        [ApiString("lengthen")]Lengthen,
        [ApiString("proofread")]Proofread,
        [ApiString("shorten")]Shorten,
        [ApiString("simplify")]Simplify,
        [ApiString("suggestImprovements")]SuggestImprovements,
        [ApiString("user")]User,
        /// <summary>
        /// The members are in alphabetical order. Changing the order shifts the numbers behind each
        /// name, which matters for any code or storage that uses the integer value.
        /// </summary>
        [ApiString("writeAboutTopic")]WriteAboutTopic,
    }
}
