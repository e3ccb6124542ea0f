/*
 * Two predicates deciding whether a word, or a repeated word, is ignored.
 */
namespace Zaldaren.Windows.Forms.Spelling
{
    public interface ISpellCheckerRules
    {
        bool ShouldIgnoreRepeatedWord(string word);
        bool ShouldIgnoreWord(string word);
    }
}
