/*
 * One block entry: data whose concrete class the converter picks from the nested "type", plus a
 * blockType label that plays no part in that choice.
 */
namespace ElbeLia.Ai.QuizMagicImport.Models
{
    using ElbeLia.Ai.QuizMagicImport.Models.BlockData;
    using Newtonsoft.Json;

    internal sealed class QuizMagicImportBlockItem
    {
        [JsonProperty("blockData")]
        [JsonConverter(typeof(QuizMagicImportBlockDataJsonConverter))]
        public QuizMagicImportBlockDataBase BlockData { get; set; } = null!;

        [JsonProperty("blockType")]
        public string BlockType { get; set; } = string.Empty;
    }
}
