/*
 * Wraps the block list returned by an import and stores the list reference as it is given.
 */
using System.Collections.Generic;
namespace ElbeLia.Ai.QuizMagicImport.Models
{
    internal sealed class QuizMagicImportResponse(IReadOnlyList<QuizMagicImportBlockItem> blocks)
    {
        public IReadOnlyList<QuizMagicImportBlockItem> Blocks { get; } = blocks;
    }
}
