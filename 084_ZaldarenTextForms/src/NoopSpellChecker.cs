/*
 * Spell checker that accepts all text: CheckString reports NoError and returns true without
 * touching its ref arguments, suggestions are empty, and SettingsChanged subscriptions are dropped
 * because settings never change.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Zaldaren.Model.Text;

namespace Zaldaren.Text.Forms
{
    internal class NoopSpellChecker : ISpellChecker
    {
        public bool HideErrors => false;

        public bool AutoCorrect => false;

        public event EventHandler SettingsChanged
        {
            add { }
            remove { }
        }

        public bool CheckString(string text, ref int start, ref int end, ref string replacement, out SpellCheckResult result)
        {
            result = SpellCheckResult.NoError;
            return true;
        }

        public IEnumerable<string> GetSuggestions(string word, short numberOfSuggestions = 5) => Enumerable.Empty<string>();
    }
}
