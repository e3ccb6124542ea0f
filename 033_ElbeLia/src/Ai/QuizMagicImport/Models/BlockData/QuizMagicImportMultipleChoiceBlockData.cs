/*
 * Multiple-choice block data: adds the answer options, each flagged correct or not, and several
 * may be correct.
 */
using System.Collections.Generic;
namespace ElbeLia.Ai.QuizMagicImport.Models.BlockData
{
    using Newtonsoft.Json;

    internal sealed class QuizMagicImportMultipleChoiceBlockData : QuizMagicImportBlockDataBase
    {
        [JsonProperty("answers")]
        public List<QuizMagicImportAnswerOption> Answers { get; set; } = [];
    }
}
