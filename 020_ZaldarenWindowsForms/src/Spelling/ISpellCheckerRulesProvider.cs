/*
 * Supplies an ISpellCheckerRules instance through a read-only property.
 */
namespace Zaldaren.Windows.Forms.Spelling
{
    public interface ISpellCheckerRulesProvider
    {
        ISpellCheckerRules Rules { get; }
    }
}
