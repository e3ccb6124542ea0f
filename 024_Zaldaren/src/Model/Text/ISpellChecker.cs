/*
 * Describes a spell checker: CheckString takes the start, end and replacement by ref so it can
 * hand back where an error lies and a correction, and GetSuggestions asks for five alternatives
 * unless told otherwise.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Model.Text;

public interface ISpellChecker
{
    bool HideErrors { get; }
    bool AutoCorrect { get; }
    bool CheckString(string text, ref int start, ref int end, ref string replacement, out SpellCheckResult result);
    event EventHandler SettingsChanged;
    IEnumerable<string> GetSuggestions(string word, short numberOfSuggestions = 5);
}
