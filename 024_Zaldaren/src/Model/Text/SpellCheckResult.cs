using System;

namespace Zaldaren.Model.Text;

/// <summary>
/// Flags: results combine, so test with a mask rather than ==; Ok is 0.
/// </summary>
[Flags]
public enum SpellCheckResult
{
    Ok = 0x0,
    MisspelledWord = 0x1,
    AutoChangeWord = 0x2,
    ConditionallyChangeWord = 0x4,
    UncappedWord = 0x8,
    MixedCaseWord = 0x10,
    MixedDigitsWord = 0x20,
    EndOfBlock = 0x40,
    EndOfText = 0x40,
    DoubledWord = 0x80,

    // The names the text editor and the spell-checking controls give these results.
    Correct = Ok,
    NoError = Ok,
    None = Ok,
    SpellingError = MisspelledWord,
    MisspelledRepeatedWord = DoubledWord,
    MisspelledCapitalization = UncappedWord,
    MisspelledAbbreviation = 0x100,
    MisspelledUnknown = 0x200,
    BadGrammar = 0x400,
    CaseError = MixedCaseWord,
    ProperCaseError = UncappedWord,
    DuplicateWordError = DoubledWord,
    RepeatedWord = DoubledWord,
    /// <summary>A repeated misspelling; the spelling engine of this build never reports it.</summary>
    RepeatedWordError = 0x800
}
