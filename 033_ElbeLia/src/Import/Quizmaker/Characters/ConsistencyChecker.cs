/*
 * Quizmaker consistency check that accepts every import source, returning true without inspecting
 * it.
 */
using ElbeLia.Import.Common.Characters;

namespace ElbeLia.Import.Quizmaker.Characters
{
    internal sealed class ConsistencyChecker : IConsistencyChecker
    {
        public bool Check(IImportSource importSource)
        {
            return true;
        }
    }
}
