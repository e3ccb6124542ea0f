/*
 * Picks the concrete block-data class while reading JSON. The whole object is loaded, its "type"
 * string selects the multiple-choice, fill-in-the-blank or matching class, and that class is
 * filled from the same object. The converter only reads.
 */
using System;
namespace ElbeLia.Ai.QuizMagicImport.Models
{
    using ElbeLia.Ai.QuizMagicImport.Models.BlockData;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    internal sealed class QuizMagicImportBlockDataJsonConverter : JsonConverter<QuizMagicImportBlockDataBase>
    {
        private const string MultipleChoiceType = "multiple-choice";
        private const string FillInTheBlankType = "fill-in-the-blank";
        private const string MatchingType = "matching";

        /// <summary>
        /// With CanWrite false, Newtonsoft serializes block data with its default handling and
        /// never calls WriteJson.
        /// </summary>
        public override bool CanWrite => false;

        public override void WriteJson(JsonWriter writer, QuizMagicImportBlockDataBase? value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override QuizMagicImportBlockDataBase ReadJson(
            JsonReader reader,
            Type objectType,
            QuizMagicImportBlockDataBase? existingValue,
            bool hasExistingValue,
            JsonSerializer serializer)
        {
            var obj = JObject.Load(reader);
            var type = (string?)obj["type"];
            // The match is exact and case-sensitive, so "Matching" throws "Unknown quiz magic
            // import blockData type: Matching". A missing "type" leaves nothing after the colon.
            return type switch
            {
                MultipleChoiceType => DeserializeBlockData<QuizMagicImportMultipleChoiceBlockData>(obj, serializer),
                FillInTheBlankType => DeserializeBlockData<QuizMagicImportFillInTheBlankBlockData>(obj, serializer),
                MatchingType => DeserializeBlockData<QuizMagicImportMatchingBlockData>(obj, serializer),
                _ => throw new JsonSerializationException("Unknown quiz magic import blockData type: " + type),
            };
        }

        private static T DeserializeBlockData<T>(JObject obj, JsonSerializer serializer)
            where T : QuizMagicImportBlockDataBase
        {
            // The concrete class has no converter of its own, so ToObject maps its members
            // directly instead of re-entering ReadJson.
            return obj.ToObject<T>(serializer)
                   ?? throw new JsonSerializationException("Failed to deserialize " + typeof(T).Name + ".");
        }
    }
}
