/*
 * Converts AI generation settings to and from XML. ReadXElement looks under a parent element for
 * one of three children (image, text-to-speech or sound effect) and builds the matching
 * IGenerationData. WriteXElement does the reverse by appending one such child to the parent. Image
 * settings are stored as nested child elements, and both audio kinds as attributes on their own
 * element. Every element and attribute name comes from the nested SerializationConstants class,
 * which keeps the reader and the writer in step.
 */
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Ai;

public static class GenerationDataManager
{
    /// <summary>
    /// Checks for the image, TTS and sound-effect children in that order and returns on the first
    /// match, so a parent holding several kinds yields only the earliest one; with none present the
    /// result is null.
    /// </summary>
    public static IGenerationData ReadXElement(XElement element)
    {
        XElement? aiImageElement = element.Element(SerializationConstants.AiImageXName);
        if (aiImageElement != null)
        {
            // Each field uses ?.Value, so a missing child gives null, while a child written from a
            // null property exists but is empty and reads back as an empty string instead.
            return new AiImageGenerationData(
                aiImageElement.Element(SerializationConstants.AiImageDescription)?.Value,
                aiImageElement.Element(SerializationConstants.AiImageStyleId)?.Value,
                aiImageElement.Element(SerializationConstants.AiImageCustomStyle)?.Value,
                aiImageElement.Element(SerializationConstants.AiImageFormatId)?.Value);
        }

        XElement? aiAudioTtsElement = element.Element(SerializationConstants.AiAudioTtsXName);
        if (aiAudioTtsElement != null)
        {
            // On a missing attribute the string casts give null, but the bool and double casts
            // throw ArgumentNullException, so the captions, stability, similarity, style and
            // speaker-boost attributes are required. When absent, model id falls back to a fixed
            // default and the three public-voice values to an empty string.
            return new AiAudioTtsGenerationData(
                (string)aiAudioTtsElement.Attribute(SerializationConstants.AiAudioTtsText),
                (bool)aiAudioTtsElement.Attribute(SerializationConstants.AiAudioTtsGenerateCaptions),
                (double)aiAudioTtsElement.Attribute(SerializationConstants.AiAudioTtsStability),
                (double)aiAudioTtsElement.Attribute(SerializationConstants.AiAudioTtsSimilarityBoost),
                (double)aiAudioTtsElement.Attribute(SerializationConstants.AiAudioTtsStyle),
                (bool)aiAudioTtsElement.Attribute(SerializationConstants.AiAudioTtsSpeakerBoost),
                (string)aiAudioTtsElement.Attribute(SerializationConstants.AiAudioTtsVoiceId),
                aiAudioTtsElement.HasAttribute(SerializationConstants.AiAudioTtsModelId) ? (string)aiAudioTtsElement.Attribute(SerializationConstants.AiAudioTtsModelId) : "eleven_multilingual_v2",
                aiAudioTtsElement.HasAttribute(SerializationConstants.AiAudioTtsPublicVoiceId) ? (string)aiAudioTtsElement.Attribute(SerializationConstants.AiAudioTtsPublicVoiceId) : string.Empty,
                aiAudioTtsElement.HasAttribute(SerializationConstants.AiAudioTtsPublicOwnerId) ? (string)aiAudioTtsElement.Attribute(SerializationConstants.AiAudioTtsPublicOwnerId) : string.Empty,
                aiAudioTtsElement.HasAttribute(SerializationConstants.AiAudioTtsPublicVoiceName) ? (string)aiAudioTtsElement.Attribute(SerializationConstants.AiAudioTtsPublicVoiceName) : string.Empty
            );
        }

        XElement? aiAudioSfxElement = element.Element(SerializationConstants.AiAudioSfxXName);
        if (aiAudioSfxElement != null)
        {
            // The first four attributes follow the same cast rules; generateCaptions is optional,
            // because the && skips the cast and yields false when the attribute is missing.
            return new AiAudioSfxGenerationData(
                (string)aiAudioSfxElement.Attribute(SerializationConstants.AiAudioSfxPrompt),
                (bool)aiAudioSfxElement.Attribute(SerializationConstants.AiAudioSfxAutoDuration),
                (double)aiAudioSfxElement.Attribute(SerializationConstants.AiAudioSfxDuration),
                (double)aiAudioSfxElement.Attribute(SerializationConstants.AiAudioSfxPromptInfluence),
                aiAudioSfxElement.HasAttribute(SerializationConstants.AiAudioSfxGenerateCaptions) && (bool)aiAudioSfxElement.Attribute(SerializationConstants.AiAudioSfxGenerateCaptions)
            );
        }

        return null;
    }

    /// <summary>
    /// Appends one child for a recognised type and nothing for any other value, null included,
    /// since the switch has no default branch. Calling it twice on one parent leaves two children,
    /// and ReadXElement reads only the first of that kind.
    /// </summary>
    public static void WriteXElement(XElement element, IGenerationData data)
    {
        switch (data)
        {
            case AiImageGenerationData imageData:
                // A null property still yields a child element, only an empty one.
                element.Add(new XElement(SerializationConstants.AiImageXName,
                    new XElement(SerializationConstants.AiImageDescription, imageData.Description),
                    new XElement(SerializationConstants.AiImageStyleId, imageData.StyleId),
                    new XElement(SerializationConstants.AiImageCustomStyle, imageData.CustomStyle),
                    new XElement(SerializationConstants.AiImageFormatId, imageData.FormatId)
                ));
                break;

            case AiAudioTtsGenerationData audioTtsData:
                // XAttribute rejects null content, so Text, VoiceId and ModelId must be set here;
                // the public-voice values are coalesced to empty strings and so are always
                // written.
                element.Add(new XElement(SerializationConstants.AiAudioTtsXName,
                    new XAttribute(SerializationConstants.AiAudioTtsText, audioTtsData.Text),
                    new XAttribute(SerializationConstants.AiAudioTtsGenerateCaptions,
                        audioTtsData.GenerateClosedCaptions),
                    new XAttribute(SerializationConstants.AiAudioTtsStability, audioTtsData.Stability),
                    new XAttribute(SerializationConstants.AiAudioTtsSimilarityBoost, audioTtsData.SimilarityBoost),
                    new XAttribute(SerializationConstants.AiAudioTtsStyle, audioTtsData.Style),
                    new XAttribute(SerializationConstants.AiAudioTtsSpeakerBoost, audioTtsData.SpeakerBoost),
                    new XAttribute(SerializationConstants.AiAudioTtsVoiceId, audioTtsData.VoiceId),
                    new XAttribute(SerializationConstants.AiAudioTtsModelId, audioTtsData.ModelId),
                    new XAttribute(SerializationConstants.AiAudioTtsPublicVoiceId, audioTtsData.PublicVoiceId ?? string.Empty),
                    new XAttribute(SerializationConstants.AiAudioTtsPublicOwnerId, audioTtsData.PublicOwnerId ?? string.Empty),
                    new XAttribute(SerializationConstants.AiAudioTtsPublicVoiceName, audioTtsData.PublicVoiceName ?? string.Empty)
                ));
                break;

            case AiAudioSfxGenerationData audioSfxData:
                // generateCaptions is always written even though ReadXElement tolerates its
                // absence.
                element.Add(new XElement(SerializationConstants.AiAudioSfxXName,
                    new XAttribute(SerializationConstants.AiAudioSfxPrompt, audioSfxData.Prompt),
                    new XAttribute(SerializationConstants.AiAudioSfxAutoDuration, audioSfxData.AutoDuration),
                    new XAttribute(SerializationConstants.AiAudioSfxDuration, audioSfxData.Duration),
                    new XAttribute(SerializationConstants.AiAudioSfxPromptInfluence, audioSfxData.PromptInfluence),
                    new XAttribute(SerializationConstants.AiAudioSfxGenerateCaptions, audioSfxData.GenerateClosedCaptions)
                ));
                break;
        }
    }

    /// <summary>
    /// Unqualified local names shared by both methods; renaming one leaves ReadXElement unable to
    /// find data saved under the old name.
    /// </summary>
    private static class SerializationConstants
    {
        public const string AiImageXName = "aiImage";
        public const string AiImageDescription = "description";
        public const string AiImageStyleId = "styleId";
        public const string AiImageCustomStyle = "customStyle";
        public const string AiImageFormatId = "formatId";

        public const string AiAudioTtsXName = "aiAudioTts";
        public const string AiAudioTtsText = "text";
        public const string AiAudioTtsGenerateCaptions = "generateCaptions";
        public const string AiAudioTtsStability = "stability";
        public const string AiAudioTtsSimilarityBoost = "similarityBoost";
        public const string AiAudioTtsStyle = "style";
        public const string AiAudioTtsSpeakerBoost = "speakerBoost";
        public const string AiAudioTtsVoiceId = "voiceId";
        public const string AiAudioTtsModelId = "modelId";
        public const string AiAudioTtsPublicVoiceId = "publicVoiceId";
        public const string AiAudioTtsPublicOwnerId = "publicOwnerId";
        public const string AiAudioTtsPublicVoiceName = "publicVoiceName";

        public const string AiAudioSfxXName = "aiAudioSfx";
        public const string AiAudioSfxPrompt = "prompt";
        public const string AiAudioSfxAutoDuration = "autoDuration";
        public const string AiAudioSfxDuration = "duration";
        public const string AiAudioSfxPromptInfluence = "promptInfluence";
        /// <summary>
        /// Shares its name with the TTS attribute without clashing, because each sits on a
        /// different element.
        /// </summary>
        public const string AiAudioSfxGenerateCaptions = "generateCaptions";
    }
}
