using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace Zaldaren.Text
{
	/// <summary>
	/// Provides extensions to <see cref="IScriptAnalysis"/>.
	/// </summary>
	public static class ScriptAnalysisExtensions
	{
		public static void ValidateCaretIndex(this IScriptAnalysis analysis, int editIndex)
		{
		}

		/// <summary>
		/// Return a caret positioned at the start of the document.
		/// </summary>
		public static Caret BeginCaret(this IScriptAnalysis analysis)
		{
			return new Caret();
		}

		/// <summary>
		/// Return a caret positioned at the end of the document.
		/// </summary>
		public static Caret EndCaret(this IScriptAnalysis analysis)
		{
			// The end caret is trailing on the last character; for an empty document it stays at
			// zero.
			return analysis.ToTrailing(analysis.CharCount);
		}

		/// <summary>
		/// Convert the caret's trailing position to a leading position.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="caret">The caret to convert to leading position.</param>
		/// <returns>A leading position caret.</returns>
		/// <remarks>If the caret is already leading it will not be modified.</remarks>
		public static Caret ToLeading(this IScriptAnalysis analysis, Caret caret)
		{
			return ToLeading(analysis, caret.EditIndex);
		}

		/// <summary>
		/// Convert the index of the character to a leading caret.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="index">The index of the character.</param>
		/// <returns>The caret to the leading side of the character.</returns>
		public static Caret ToLeading(this IScriptAnalysis analysis, int index)
		{
			// A leading caret has no trailing part, so its edit index equals the character index.
			return new Caret { CharacterIndex = index };
		}

		/// <summary>
		/// Convert the caret to a trailing position.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="caret">The caret to be converted to a trailing caret.</param>
		/// <returns>The trailing caret.</returns>
		/// <remarks><paramref name="caret"/> will not be modified.</remarks>
		public static Caret ToTrailing(this IScriptAnalysis analysis, Caret caret)
		{
			// A caret that is already trailing is returned as is.
			if(caret.Trailing > 0)
				return caret;
			// Should only have to backup one character to validate the trailing caret. For example, some languages have rules
			// that certain characters may not be selected on a trailing basis (such as with ligatures, diacriticals) which
			// requires backing up 1 character to properly implement, but never more than that.
			while(caret.CharacterIndex > 0)
			{
			  // Step back to the nearest caret stop while keeping the edit position by growing
			  // Trailing.
			  caret.CharacterIndex--;
				caret.Trailing++;
				if(analysis.IsCaretStop(caret.CharacterIndex))
					break;
			}
			// Bump the character index to the end of the cluster for the adjusted character index from which the caret was moved.
			if(!analysis.IsCaretStop(caret.EditIndex))
				caret.Trailing++;
			ValidateCaretIndex(analysis, caret.EditIndex);
			return caret;
		}

		/// <summary>
		/// Convert the index of the character to a trailing caret.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="index">The index of the character.</param>
		/// <returns>The caret to the trailing side of the character.</returns>
		public static Caret ToTrailing(this IScriptAnalysis analysis, int index)
		{
			return analysis.ToTrailing(new Caret { CharacterIndex = index });
		}

		/// <summary>
		/// Convert the index of the character to a leading caret and clamp to the end of the document.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="caret">The caret to be converted.</param>
		/// <returns>
		/// The leading caret clamped to be within the bounds of the content.  If the caret exceeds the bounds of the content, then
		/// it will be converted to a trailing caret and clamped to within the bounds of the content.
		/// </returns>
		public static Caret ToLeadingClamped(this IScriptAnalysis analysis, Caret caret)
		{
			// At or past the end there is no character to lead, so the caret trails the last one
			// instead.
			return caret.EditIndex >= analysis.CharCount ? analysis.ToTrailing(caret) : analysis.ToLeading(caret);
		}

		/// <summary>
		/// Convert the index of the character to a leading caret and clamp to the end of the document.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="index">The index of the character.</param>
		/// <returns>
		/// The leading caret clamped to be within the bounds of the content.  If the index exceeds the bounds of the content, then
		/// it will be converted to a trailing caret and clamped to within the bounds of the content.
		/// </returns>
		public static Caret ToLeadingClamped(this IScriptAnalysis analysis, int index)
		{
			return index >= analysis.CharCount ? analysis.ToTrailing(Math.Min(index, analysis.CharCount)) : analysis.ToLeading(index);
		}

		/// <summary>
		/// Convert the index of the character to a trailing caret and clamp to the end of the document.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="caret">The caret to be converted.</param>
		/// <returns>
		/// The trailing caret clamped to be within the bounds of the content.  If the caret is 0 then it will be converted to a
		/// leading caret and clamped to within the bounds of the content.
		/// </returns>
		public static Caret ToTrailingClamped(this IScriptAnalysis analysis, Caret caret)
		{
			// At zero there is no character before, so the caret leads the first one instead.
			return caret.EditIndex <= 0 ? analysis.ToLeading(caret) : analysis.ToTrailing(caret);
		}

		/// <summary>
		/// Convert the index of the character to a trailing caret and clamp to the end of the document.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="index">The index of the character.</param>
		/// <returns>
		/// The trailing caret clamped to be within the bounds of the content.  If the index is 0 then it will be converted to a
		/// leading caret and clamped to within the bounds of the content.
		/// </returns>
		public static Caret ToTrailingClamped(this IScriptAnalysis analysis, int index)
		{
			return index <= 0 ? analysis.ToLeading(index) : analysis.ToTrailing(index);
		}

		/// <summary>
		/// Advance the caret to the next character caret stop.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="caret">The caret to be advanced.</param>
		/// <returns>The new caret position.</returns>
		public static Caret Advance(this IScriptAnalysis analysis, Caret caret)
		{
			// Find the next possible caret and move to the trailing edge. This may not move the caret from its current position.
			if(caret.EditIndex < analysis.CharCount)
			{
				// Start from the leading form and count characters forward until the next caret
				// stop or the end.
				caret = analysis.ToLeading(caret);
				caret.Trailing = 1;
				while(caret.EditIndex < analysis.CharCount && !analysis.IsCaretStop(caret.EditIndex))
					caret.Trailing++;
			}
			// The result is normalised back to a leading caret at the new edit index.
			var ret = analysis.ToLeading(caret);
			ValidateCaretIndex(analysis, ret.EditIndex);
			return ret;
		}

		/// <summary>
		/// Retire the caret to the previous character caret stop.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="caret">The caret to be retired.</param>
		/// <returns>The new caret position.</returns>
		public static Caret Retire(this IScriptAnalysis analysis, Caret caret)
		{
			// Find the previous possible caret. This may not move the caret from its current position.
			if(caret.EditIndex > 0)
			{
				// Converting to trailing first makes CharacterIndex the character before the
				// caret.
				caret = analysis.ToTrailing(caret);
				caret.Trailing = 0;
				// Walk back until a caret stop; this relies on index zero being a stop to end the
				// loop.
				while(!analysis.IsCaretStop(caret.CharacterIndex))
					caret.CharacterIndex--;
			}
			ValidateCaretIndex(analysis, caret.EditIndex);
			return caret;
		}

		/// <summary>
		/// Advance the caret to the next word character caret stop.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="caret">The caret to be advanced.</param>
		/// <returns>The new caret position.</returns>
		public static Caret AdvanceByWord(this IScriptAnalysis analysis, Caret caret)
		{
			// No need to advance more in the case of moving only word by word.
			caret = analysis.Advance(caret);
			// Always moves at least one stop, then continues to a word stop or the document end.
			while(caret.EditIndex < analysis.CharCount && !analysis.IsWordStop(caret.EditIndex))
				caret = analysis.Advance(caret);
			return caret;
		}

		/// <summary>
		/// Retire the caret to the previous word character caret stop.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="caret">The caret to be retired.</param>
		/// <returns>The new caret position.</returns>
		public static Caret RetireByWord(this IScriptAnalysis analysis, Caret caret)
		{
			caret = analysis.Retire(caret);
			// Always moves back at least one stop, then continues to a word stop or the start.
			while(caret.EditIndex > 0 && !analysis.IsWordStop(caret.EditIndex))
				caret = analysis.Retire(caret);
			return caret;
		}

		/// <summary>
		/// Retire the caret to the nearest previous caret stop until whitespace is found.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="caret">The caret to be retired.</param>
		/// <returns>The new caret position.</returns>
		/// <remarks>This handles a special case use to move by words when moving left in <see cref="EditorSimpleHandler"/>.</remarks>
		public static Caret RetireByWhiteSpace(this IScriptAnalysis analysis, Caret caret)
		{
			caret = analysis.Retire(caret);
			// Stops on whitespace or at the start of the document.
			while(caret.EditIndex > 0 && !analysis.IsWhiteSpace(caret.EditIndex))
				caret = analysis.Retire(caret);
			return caret;
		}

		/// <summary>
		/// Find the corresponding word's beginning, where the word may be caused by a word break character or the actual word is
		/// broken by LineBreaking analysis.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="caret">The caret to move to the beginning of the word.</param>
		/// <returns>The character edit position of the word start.</returns>
		public static Caret WordBegin(this IScriptAnalysis analysis, Caret caret)
		{
			// Already at a word begin, the caret is returned unchanged.
			while(caret.EditIndex > 0 && !analysis.IsWordBegin(caret))
				caret = analysis.Retire(caret);
			return caret;
		}

		/// <summary>
		/// Find the corresponding word's ending, where the word may be caused by a word break character or the actual word is
		/// broken by LineBreaking analysis.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="caret">The caret to move to the end of the word.</param>
		/// <returns>The character edit position of the word end.</returns>
		public static Caret WordEnd(this IScriptAnalysis analysis, Caret caret)
		{
			// Already at a word end, the caret is returned unchanged.
			while(caret.EditIndex < analysis.CharCount && !analysis.IsWordEnd(caret))
				caret = analysis.Advance(caret);
			return caret;
		}

		/// <summary>
		/// Find the next word's beginning, where the word may be caused by a word break character or the actual word is
		/// broken by LineBreaking analysis.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="caret">The caret to move to the beginning of the next word.</param>
		/// <returns>A trailing caret at the start of the next word.</returns>
		public static Caret NextWordBegin(this IScriptAnalysis analysis, Caret caret)
		{
			while(caret.EditIndex < analysis.CharCount && !analysis.IsWordBegin(caret))
				caret = analysis.Advance(caret);
			return caret;
		}

		/// <summary>
		/// Find the previous word's ending, where the word may be caused by a word break character or the actual word is
		/// broken by LineBreaking analysis.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="caret">The caret to move to the end of the word.</param>
		/// <returns>A trailing caret at the end of the previous word.</returns>
		public static Caret PreviousWordEnd(this IScriptAnalysis analysis, Caret caret)
		{
			while(caret.EditIndex > 0 && !analysis.IsWordEnd(caret))
				caret = analysis.Retire(caret);
			return caret;
		}

		/// <summary>
		/// Adjust <paramref name="begin"/> and <paramref name="end"/> to fall on the beginning and end of words, respectively.
		/// The <paramref name="begin"/> will be adjusted to be less then or equal to <paramref name="end"/>.
		/// </summary>
		/// <param name="begin">The individual being adjusted.</param>
		/// <param name="end">The individual being adjusted.</param>
		public static void SnapToWords(this IScriptAnalysis analysis, ref Caret begin, ref Caret end)
		{
			// Make sure does not attempt to adjust on an empty document.
			if(analysis.CharCount == 0)
			{
				begin = default(Caret);
				end = default(Caret);
				return;
			}
			// Both carets are clamped into the document before they are compared.
			if(begin < analysis.BeginCaret())
				begin = analysis.BeginCaret();
			if(end < analysis.BeginCaret())
				end = analysis.BeginCaret();
			if(analysis.EndCaret() < begin)
				begin = analysis.EndCaret();
			if(analysis.EndCaret() < end)
				end = analysis.EndCaret();
			// Sort begin and end so begin comes first conceptually, this makes the operation the same no matter the order the positions are provided.
			if(end < begin)
			{
				var tmp = begin;
				begin = end;
				end = tmp;
			}
			// Collapse 'begin' backwards to be on the start of a word. This ensures that plain characters between one word and the next are not deleted.
			begin = analysis.NextWordBegin(analysis.PreviousWordEnd(begin));
			// Collapse 'end' forward to be on the end of a word. This ensures that plain characters between one word and the next are not deleted.
			end = analysis.PreviousWordEnd(analysis.NextWordBegin(end));
			// Collapse 'end' to be 'begin' if 'begin' went past 'end' -- this happens if the selection all fell on the same word.
			if(end < begin)
				end = begin;
		}

		/// <summary>
		/// Determine if the caret position is on a beginning of a word.
		/// </summary>
		/// <param name="analysis">The script analysis of the document.</param>
		/// <param name="caret">The caret to be tested.</param>
		/// <returns><c>true</c> if <paramref name="caret"/> is on the beginning of a word; otherwise, <c>false</c>.</returns>
		public static bool IsWordBegin(this IScriptAnalysis analysis, Caret caret)
		{
			// The edit index is the position between characters; index - 1 is the character before
			// it.
			var index = caret.EditIndex;

			// Assert non-emptiness of text before Begin call. Return true for 0 - begin of text is always a word start.
			if(index == 0)
				return true;

			// Return true for eot, but also check previous character for a word 
			// so that Home/End wouldn't land in a middle of sequence of whitespaces.
			if(index == analysis.CharCount)
				return analysis.IsWhiteSpace(index - 1);

			// If previous character is a white space, this is a begin if the current character is not a white space
			if(analysis.IsWhiteSpace(index - 1) && !analysis.IsWhiteSpace(index))
				return true;

			// Return true when position is on one of the special characters, or in front of the white space
			return analysis.IsWordStop(index);
		}

		/// <summary>
		/// Determine if the caret position is on a end of a word.
		/// </summary>
		/// <param name="analysis">The analysis.</param>
		/// <param name="caret">The caret to be tested.</param>
		/// <returns><c>true</c> if <paramref name="caret"/> is on the end of a word; otherwise, <c>false</c>.</returns>
		public static bool IsWordEnd(this IScriptAnalysis analysis, Caret caret)
		{
			var index = caret.EditIndex;

			// Only check for valid indices, first index is never a word end.
			if(index < 1)
				return false;

			// If previous character is a white space, this is never an end.
			if(analysis.IsWhiteSpace(index - 1))
				return false;

			// Return true for eot
			if(index == analysis.CharCount)
				return true;

			// If current character if a special character, return true, else false
			return analysis.IsWordStop(index) || analysis.IsWhiteSpace(index);
		}

    /// <summary>
    /// Provides a mechanism for determining if the caret position is just after a word.  This is useful when doing spell
    /// checking and seeing if the caret may could have just completed a word.
    /// </summary>
    /// <param name="scriptAnalysis">The script analysis.</param>
    /// <param name="editorCaret">The caret to use for determining if the caret appears to be the end of a word.</param>
    /// <returns><c>true</c> if the caret appears to be positioned at the end of a word, otherwise <c>false</c>.</returns>
	  public static bool JustEndedWord(this IScriptAnalysis scriptAnalysis, Caret editorCaret)
	  {
		  var index = editorCaret.EditIndex;
      var previousIndex = editorCaret.EditIndex - 1;

	    // Position zero has nothing just typed, and positions past the end are rejected.
	    if(previousIndex < 0 || index > scriptAnalysis.CharCount)
	      return false;

	    // Just ended means the character just before the caret is whitespace or a punctuation
	    // stop.
	    return scriptAnalysis.IsWhiteSpace(previousIndex) || IsPunctuationCharacter(scriptAnalysis, previousIndex);
	  }

	  private static bool IsPunctuationCharacter(IScriptAnalysis scriptAnalysis, int previousIndex)
	  {
	    // A stop character right after whitespace does not end a word, since no word precedes it.
	    return scriptAnalysis.IsWordStopSimple(previousIndex) && !IsPrecededByWhiteSpace(scriptAnalysis, previousIndex);
	  }

	  private static bool IsPrecededByWhiteSpace(IScriptAnalysis scriptAnalysis, int previousIndex)
	  {
			// The first character has nothing before it, so it counts as not preceded by
			// whitespace.
			if(previousIndex <= 0)
	      return false;

	    return scriptAnalysis.IsWhiteSpace(previousIndex - 1);
	  }
	}
}
