/*
 * Maps spell-check result flags to a mark colour: red for any misspelling flag, green for bad
 * grammar, and transparent when neither applies.
 */
using System.Drawing;
using Zaldaren.Model.Text;

namespace Zaldaren.Text {
    public static class SpellCheckResultColors {
        private static readonly Color MisspelledWordColor = Color.Red;
        private const SpellCheckResult MisspelledWordMask = SpellCheckResult.MisspelledWord | SpellCheckResult.MisspelledRepeatedWord | SpellCheckResult.MisspelledCapitalization | SpellCheckResult.MisspelledAbbreviation | SpellCheckResult.MisspelledUnknown;

        private static readonly Color BadGrammarColor = Color.Green;
        private const SpellCheckResult BadGrammarMask = SpellCheckResult.BadGrammar;

        /// <summary>
        /// The misspelling mask is tested first, so a result carrying both misspelling and grammar
        /// bits gets red. Transparent means "no mark", and SpellCheckedBlock then leaves the span
        /// unstyled.
        /// </summary>
        public static Color For(SpellCheckResult result) {
            if ((result & MisspelledWordMask) != 0)
                return MisspelledWordColor;
            if ((result & BadGrammarMask) != 0)
                return BadGrammarColor;
            return Color.Transparent;
        }
    }
}
