/*
 * Wraps the application-wide spell checker and layers optional ignore rules from an
 * ISpellCheckerRulesProvider on top of its results. Settings, event subscriptions and suggestions
 * pass straight through to the application checker; only CheckString applies the rules.
 */
using System;
using System.Collections.Generic;

using Zaldaren.Model.Text;

using ISpellChecker = Zaldaren.Model.Text.ISpellChecker;

namespace Zaldaren.Windows.Forms.Spelling
{

  public class TextSpellChecker : ISpellChecker
  {
    readonly ISpellCheckerRulesProvider rulesProvider;

    public TextSpellChecker(ISpellCheckerRulesProvider rulesProvider)
    {
      this.rulesProvider = rulesProvider;
    }

    ISpellChecker DefaultSpellChecker =>  ZaldarenApplication.SpellChecker;

    bool ISpellChecker.HideErrors => DefaultSpellChecker.HideErrors;

    bool ISpellChecker.AutoCorrect => DefaultSpellChecker.AutoCorrect;

    /// <summary>
    /// Read through the provider on every access, so HasRules and each later use query it again;
    /// with no provider there are no rules.
    /// </summary>
    ISpellCheckerRules Rules
    {
      get
      {
        if(rulesProvider != null)
          return rulesProvider.Rules;
        return null;
      }
    }

    bool HasRules => Rules != null;

    bool ISpellChecker.CheckString(string text, ref int start, ref int end, ref string replacement, out SpellCheckResult result)
    {
      // When the application checker reports a problem, a matching rule downgrades the result to
      // NoError but the method still returns false, so callers must inspect result too. The word
      // is text from start up to end: in "the the" with start 4 and end 7 it is "the". Results not
      // listed pass through unchanged.
      if(!DefaultSpellChecker.CheckString(text, ref start, ref end, ref replacement, out result))
      {
        if(HasRules)
        {
          switch(result)
          {
            case SpellCheckResult.CaseError:
            case SpellCheckResult.SpellingError:
            case SpellCheckResult.ProperCaseError:
            case SpellCheckResult.RepeatedWordError:
              {
                string word = text.Substring(start, end - start);
                if(Rules.ShouldIgnoreWord(word))
                  result = SpellCheckResult.NoError;
              }
              break;
            case SpellCheckResult.DuplicateWordError:
              {
                string word = text.Substring(start, end - start);
                if(Rules.ShouldIgnoreRepeatedWord(word))
                  result = SpellCheckResult.NoError;
              }
              break;
          }
        }
        return false;
      }

      return true;
    }

    #region ISpellChecker Members

    event EventHandler ISpellChecker.SettingsChanged
    {
      add => DefaultSpellChecker.SettingsChanged += value;
      remove => DefaultSpellChecker.SettingsChanged -= value;
    }

    IEnumerable<string> ISpellChecker.GetSuggestions(string word, short numberOfSuggestions)
    {
      return DefaultSpellChecker.GetSuggestions(word, numberOfSuggestions);
    }

    #endregion
  }
}
