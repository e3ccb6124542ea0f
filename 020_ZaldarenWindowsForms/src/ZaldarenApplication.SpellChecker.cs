using Zaldaren.Windows.Forms.Spelling;

namespace Zaldaren.Windows.Forms
{
    public static partial class ZaldarenApplication
    {
        private static SpellChecker spellChecker;

        /// <summary>The program's spelling checker, created on first use.</summary>
        public static SpellChecker SpellChecker => spellChecker ??= new SpellChecker();
    }
}
