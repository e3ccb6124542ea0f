/*
 * Converts generation data attached to a model element to and from XML. ReadXElement checks for
 * known child elements in a fixed order: aiImage, aiAudioTts, aiAudioSfx, ttsProps, aiCaptions,
 * aiTrigger and aiAvatar. It builds the matching data object from the first one found, or returns
 * null. WriteXElement does the reverse: it switches on the runtime type of the data and adds one
 * child with the same name and fields. Image data stores its fields as child elements, while every
 * other kind uses attributes, except ttsProps, which reads and writes its own content.
 */
using System.Linq;
using System.Xml.Linq;
using Zaldaren.Package;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design;

public static class GenerationDataManager
{
    private static class SerializationConstants
    {
        // AI Image Generation
        public const string AiImageXName = "aiImage";
        public const string AiImageDescription = "description";
        public const string AiImageStyleId = "styleId";
        public const string AiImageCustomStyle = "customStyle";
        public const string AiImageFormatId = "formatId";
        public const string AiImageModelId = "modelId";

        // AI Audio TTS
        public const string AiAudioTtsXName = "aiAudioTts";
        public const string AiAudioTtsText = "text";
        public const string AiAudioTtsGenerateCaptions = "generateCaptions";
        public const string AiAudioTtsStability = "stability";
        public const string AiAudioTtsSpeed = "speed";
        public const string AiAudioTtsSimilarityBoost = "similarityBoost";
        public const string AiAudioTtsStyle = "style";
        public const string AiAudioTtsSpeakerBoost = "speakerBoost";
        public const string AiAudioTtsVoiceId = "voiceId";
        public const string AiAudioTtsModelId = "modelId";
        public const string AiAudioTtsPublicVoiceId = "publicVoiceId";
        public const string AiAudioTtsPublicOwnerId = "publicOwnerId";
        public const string AiAudioTtsPublicVoiceName = "publicVoiceName";
        public const string AiAudioTtsSourceChecksum = "checksum";
        public const string AiAudioTtsLocalizedText = "localizedText";

        // AI Audio SFX
        public const string AiAudioSfxXName = "aiAudioSfx";
        public const string AiAudioSfxPrompt = "prompt";
        public const string AiAudioSfxAutoDuration = "autoDuration";
        public const string AiAudioSfxDuration = "duration";
        public const string AiAudioSfxPromptInfluence = "promptInfluence";
        public const string AiAudioSfxGenerateCaptions = "generateCaptions";

        // TTS Props
        public const string TextToSpeechXName = "ttsProps";

        // AI Captions
        public const string AiCaptionsXName = "aiCaptions";
        public const string AiCaptionsHasBeenModified = "modified";
        public const string AiCaptionsNeedsApproval = "needsApproval";

        // AI Trigger
        public const string AiTriggerXName = "aiTrigger";
        public const string AiTriggerGeneratedJs = "generatedJs";

        // AI Avatar
        public const string AiAvatarXName = "aiAvatar";
        public const string AiAvatarFeedbackGiven = "feedbackGiven";
        public const string AiAvatarAssetId = "assetId";
        public const string AiAvatarIsWatermarked = "isWatermarked";
    }

    public static IGenerationData ReadXElement(XElement element, IXContext context)
    {
        // If a parent holds more than one of these children, only the first in this order is read
        // and the rest are ignored.
        var aiImageElement = element.Element("aiImage");
        if (aiImageElement is not null)
        {
            // Each field uses ?.Value, so a missing child yields null instead of throwing. An
            // empty child yields the empty string.
            return new Ai.AiImageGenerationData(
                description: aiImageElement.Element("description")?.Value,
                styleId: aiImageElement.Element("styleId")?.Value,
                customStyle: aiImageElement.Element("customStyle")?.Value,
                formatId: aiImageElement.Element("formatId")?.Value,
                modelId: aiImageElement.Element("modelId")?.Value);
        }

        var aiAudioTtsElement = element.Element("aiAudioTts");
        if (aiAudioTtsElement is not null)
        {
            // The explicit LINQ to XML casts behave differently when an attribute is missing. A
            // cast to string gives null, so text and voiceId may come back null. Casts to bool or
            // double throw, so generateCaptions, stability, similarityBoost, style and
            // speakerBoost are required. Optional values fall back as follows: speed to 1, modelId
            // to DefaultModelId, the public voice fields and checksum to empty, and localizedText
            // to null.
            return new Design.Ai.Audio.AiAudioTtsGenerationData(
                text: (string)aiAudioTtsElement.Attribute("text"),
                generateClosedCaptions: (bool)aiAudioTtsElement.Attribute("generateCaptions"),
                stability: (double)aiAudioTtsElement.Attribute("stability"),
                speed: aiAudioTtsElement.HasAttribute("speed") ? (double)aiAudioTtsElement.Attribute("speed") : 1,
                similarityBoost: (double)aiAudioTtsElement.Attribute("similarityBoost"),
                style: (double)aiAudioTtsElement.Attribute("style"),
                speakerBoost: (bool)aiAudioTtsElement.Attribute("speakerBoost"),
                voiceId: (string)aiAudioTtsElement.Attribute("voiceId"),
                modelId: aiAudioTtsElement.HasAttribute("modelId")
                    ? (string)aiAudioTtsElement.Attribute("modelId")
                    : Ai.Audio.AiAudioTtsGenerationData.DefaultModelId,
                publicVoiceId: aiAudioTtsElement.HasAttribute("publicVoiceId") ? (string)aiAudioTtsElement.Attribute("publicVoiceId") : string.Empty,
                publicOwnerId: aiAudioTtsElement.HasAttribute("publicOwnerId") ? (string)aiAudioTtsElement.Attribute("publicOwnerId") : string.Empty,
                publicVoiceName: aiAudioTtsElement.HasAttribute("publicVoiceName") ? (string)aiAudioTtsElement.Attribute("publicVoiceName") : string.Empty,
                sourceChecksum: aiAudioTtsElement.HasAttribute("checksum") ? (string)aiAudioTtsElement.Attribute("checksum") : string.Empty,
                localizedText: aiAudioTtsElement.HasElement("localizedText") ? new Design.Localization.Properties.LocalizedString(aiAudioTtsElement.Element("localizedText"), context) : null);
        }

        var aiAudioSfxElement = element.Element("aiAudioSfx");
        if (aiAudioSfxElement is not null)
        {
            // The prompt becomes null if absent, and autoDuration, duration and promptInfluence
            // are required. A missing generateCaptions reads as false, so the && short-circuits
            // before the cast.
            return new Design.Ai.Audio.AiAudioSfxGenerationData(
                prompt: (string)aiAudioSfxElement.Attribute("prompt"),
                autoDuration: (bool)aiAudioSfxElement.Attribute("autoDuration"),
                duration: (double)aiAudioSfxElement.Attribute("duration"),
                promptInfluence: (double)aiAudioSfxElement.Attribute("promptInfluence"),
                generateClosedCaptions: aiAudioSfxElement.HasAttribute("generateCaptions") && (bool)aiAudioSfxElement.Attribute("generateCaptions"));
        }

        var ttsPropsElement = element.Element("ttsProps");
        if (ttsPropsElement is not null)
        {
            // The ttsProps element is parsed entirely by the properties type's own constructor.
            return new Design.Shapes.TextToSpeechSoundProperties(ttsPropsElement);
        }

        var aiCaptionsElement = element.Element("aiCaptions");
        if (aiCaptionsElement is not null)
        {
            // Both flags are required; a missing attribute makes the bool cast throw.
            return new Ai.Captions.AiCaptionsGenerationData(
                hasBeenModified: (bool)aiCaptionsElement.Attribute("modified"),
                needsApproval: (bool)aiCaptionsElement.Attribute("needsApproval"));
        }

        var aiTriggerElement = element.Element("aiTrigger");
        if (aiTriggerElement is not null)
        {
            // A missing generatedJs attribute gives a null script rather than an error.
            return new Ai.AiTriggerGenerationData(
                generatedJs: (string)aiTriggerElement.Attribute("generatedJs"));
        }

        var aiAvatarElement = element.Element("aiAvatar");
        if (aiAvatarElement is not null)
        {
            // A missing assetId becomes null and a missing isWatermarked becomes false. This
            // matches the writer, which leaves out those two attributes in exactly those cases.
            return new Ai.Avatars.AiAvatarGenerationData(
                feedbackGiven: (bool)aiAvatarElement.Attribute("feedbackGiven"))
            {
                AssetId = aiAvatarElement.HasAttribute("assetId") ? (string)aiAvatarElement.Attribute("assetId") : null,
                IsWatermarked = aiAvatarElement.HasAttribute("isWatermarked") && (bool)aiAvatarElement.Attribute("isWatermarked")
            };
        }

        // Null means the element carries none of the known kinds.
        return null;
    }

    public static void WriteXElement(IXWriter writer, XElement element, IGenerationData data)
    {
        // Data of any type not matched here adds nothing, and the element is left unchanged.
        switch (data)
        {
            case Ai.AiImageGenerationData aiImage:
                // A null field produces an empty child element. For example, a null StyleId is
                // written as an empty styleId child and is read back as an empty string, not null.
                element.Add(new XElement("aiImage",
                    new XElement("description", aiImage.Description),
                    new XElement("styleId", aiImage.StyleId),
                    new XElement("customStyle", aiImage.CustomStyle),
                    new XElement("formatId", aiImage.FormatId),
                    new XElement("modelId", aiImage.ModelId)));
                break;

            case Design.Ai.Audio.AiAudioTtsGenerationData aiAudioTts:

                // Text, VoiceId and ModelId must not be null, because XAttribute rejects null
                // values; only the public voice fields and the checksum are coalesced to empty.
                // Booleans and doubles are formatted through XmlConvert, which matches the casts
                // in ReadXElement.
                var aiAudioTtsElement = new XElement("aiAudioTts",
                    new XAttribute("text", aiAudioTts.Text),
                    new XAttribute("generateCaptions", aiAudioTts.GenerateClosedCaptions),
                    new XAttribute("stability", aiAudioTts.Stability),
                    new XAttribute("speed", aiAudioTts.Speed),
                    new XAttribute("similarityBoost", aiAudioTts.SimilarityBoost),
                    new XAttribute("style", aiAudioTts.Style),
                    new XAttribute("speakerBoost", aiAudioTts.SpeakerBoost),
                    new XAttribute("voiceId", aiAudioTts.VoiceId),
                    new XAttribute("modelId", aiAudioTts.ModelId),
                    new XAttribute("publicVoiceId", aiAudioTts.PublicVoiceId ?? string.Empty),
                    new XAttribute("publicOwnerId", aiAudioTts.PublicOwnerId ?? string.Empty),
                    new XAttribute("publicVoiceName", aiAudioTts.PublicVoiceName ?? string.Empty),
                    new XAttribute("checksum", aiAudioTts.SourceChecksum ?? string.Empty));

                // The localized script is written only when it has at least one value and the
                // writer has no Language set. Writing it also records the
                // LocalizationTextToSpeechScripts feature, and the cast requires the writer to
                // implement IModelWriter.
                if (Enumerable.Any(aiAudioTts.LocalizedText.Values) && writer.Language is null)
                {
                    aiAudioTtsElement.Add(aiAudioTts.LocalizedText.CreateXElement(writer, "localizedText"));
                    ((IModelWriter)writer).AddFeatureReference("LocalizationTextToSpeechScripts");
                }

                element.Add(aiAudioTtsElement);
                break;

            case Design.Ai.Audio.AiAudioSfxGenerationData aiAudioSfx:
                // generateCaptions is always written here, although the reader accepts documents
                // without it.
                element.Add(new XElement("aiAudioSfx",
                    new XAttribute("prompt", aiAudioSfx.Prompt),
                    new XAttribute("autoDuration", aiAudioSfx.AutoDuration),
                    new XAttribute("duration", aiAudioSfx.Duration),
                    new XAttribute("promptInfluence", aiAudioSfx.PromptInfluence),
                    new XAttribute("generateCaptions", aiAudioSfx.GenerateClosedCaptions)));
                break;

            case Design.Shapes.TextToSpeechSoundProperties ttsProps:
                var ttsElement = new XElement("ttsProps");
                // The properties object fills the new element itself before it is attached to the
                // parent.
                ttsProps.WriteToXElement(writer, ttsElement);
                element.Add(ttsElement);
                break;

            case Ai.Captions.AiCaptionsGenerationData aiCaptions:
                var aiCaptionsElement = new XElement("aiCaptions",
                    new XAttribute("modified", aiCaptions.HasBeenModified),
                    new XAttribute("needsApproval", aiCaptions.NeedsApproval));

                element.Add(aiCaptionsElement);
                break;

            case Ai.AiTriggerGenerationData aiTrigger:
                // GeneratedJs must be non-null, because XAttribute rejects a null value.
                element.Add(new XElement("aiTrigger",
                    new XAttribute("generatedJs", aiTrigger.GeneratedJs)));
                break;

            case Ai.Avatars.AiAvatarGenerationData aiAvatar:
                var aiAvatarElement = new XElement("aiAvatar",
                    new XAttribute("feedbackGiven", aiAvatar.FeedbackGiven));

                // An empty AssetId is omitted, so on reading it comes back as null rather than the
                // empty string.
                if (!string.IsNullOrEmpty(aiAvatar.AssetId))
                {
                    aiAvatarElement.Add(new XAttribute("assetId", aiAvatar.AssetId));
                }

                // The attribute is written only when the flag is true, and its absence reads back
                // as false.
                if (aiAvatar.IsWatermarked)
                {
                    aiAvatarElement.Add(new XAttribute("isWatermarked", true));
                }

                element.Add(aiAvatarElement);
                break;
        }
    }
}
