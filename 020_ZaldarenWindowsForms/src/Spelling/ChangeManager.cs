using System;
using System.Text;
using System.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Spelling
{
	/// <summary>
	/// Change manager for RichTextBoxEx undo/redo operations .
	/// </summary>
	internal class ChangeManager
	{
		/// <summary>
		/// Store editor.
		/// </summary>
		private ITextEditor editor;
		/// <summary>
		/// string builder of previous text.
		/// </summary>
		private StringBuilder previousText;
		/// <summary>
		/// Stores previous selection in the object.
		/// </summary>
		private CHARRANGE storedSelection;
		/// <summary>
		/// Initialize a new changemanager for the editor.
		/// </summary>
		/// <param name="editor"></param>
		public ChangeManager(ITextEditor editor)
		{
			// initialize editor
			this.editor = editor;
			// init selection and text
			this.storedSelection = editor.SelectionRange;
			// init string builder
			previousText = new StringBuilder(editor.Text);
		}
		/// <summary>
		/// Return the previous selection.
		/// </summary>
		public CHARRANGE PreviousSelection { get{return storedSelection;} }
		/// <summary>
		/// Gets the previous text.
		/// </summary>
		public string Text { get{return previousText.ToString();} }

		#region Changes

		
		/// <summary>
		/// Analyzes the current editor object and determines what has changed since the last analysis
		/// </summary>
		/// <returns>Returns a ChangeEvent representing changes since the last call to AnalyzeChange</returns>
		public ChangeEvent AnalyzeChange()
		{
			int length = editor.TextLength;
			CHARRANGE currentSelection = editor.SelectionRange;
			// The selection is clipped so that it never ends past the current text.
			if(currentSelection.cpMin + currentSelection.Length > length)
				currentSelection.Length = length - currentSelection.cpMin;
			CHARRANGE prevSelection = this.storedSelection;
			this.storedSelection = currentSelection;
			// Calculate the common prefixSize
			// and postfixSize
			// By comparing the results, 
			// we know what type of change was made.
			int minPrefixSelect = Math.Min(currentSelection.cpMin, prevSelection.cpMin);
			// This holds minus the shorter of the two tails after the selections, so it is zero or
			// negative, and length plus it marks where the comparison window ends.
			int minPostfixSelect = -Math.Min(length - currentSelection.cpMin - currentSelection.Length, 
				previousText.Length - prevSelection.cpMin - prevSelection.Length);
			// If the prefix and the tail together cover the whole text and the length is the same,
			// only the selection has moved.
			if(minPrefixSelect - minPostfixSelect == length && length == previousText.Length)
				return new ChangeEvent(prevSelection, currentSelection);
			string currentDocumentText = editor.GetTextRange(new CHARRANGE(minPrefixSelect, length + minPostfixSelect));

			// determine prefix size
			int prefixSize = minPrefixSelect;

			while(true) 
			{
				if(prefixSize >= length + minPostfixSelect) break;
				if(prefixSize >= previousText.Length) break;
				int index = prefixSize - minPrefixSelect;
				if(index >= currentDocumentText.Length) break;
				// The prefix grows forward from the earlier selection start while the cached text
				// and the fetched window agree.
				if(previousText[prefixSize] != currentDocumentText[index]) break;
				prefixSize ++;
			}

			// determine postfix size
			int postfixSize = minPostfixSelect;

			while(true) 
			{
				int prevIndex = previousText.Length + postfixSize - 1;
				int currIndex = currentDocumentText.Length - minPostfixSelect + postfixSize - 1;
                            
				if(prevIndex <= prefixSize) break;
				if(currIndex + minPrefixSelect <= prefixSize) break; 

				// make sure the indices are within range
				if(currIndex < 0) break;

				// compare the previous text with the current text
				if(previousText[prevIndex] != currentDocumentText[currIndex]) break;
				// The postfix is a negative offset from the end that grows backward, and it stops
				// before running into the prefix.
				postfixSize --;
			}

			// if the lengths dont match then the current text and previous text have same prefix
			// which wasnt computed before
			if(length < previousText.Length) 
			{
				// When text shrank, the postfix is limited so that old and new ranges do not
				// overlap the prefix, for example a length of 7 with a prefix of 5 gives a postfix
				// of -2.
				if(length + postfixSize < prefixSize) 
					postfixSize = prefixSize - length;
			}
			else if(length > previousText.Length && previousText.Length + postfixSize < prefixSize) 
				postfixSize = prefixSize - previousText.Length;

			// if prefix is the same as the text before, then there is no change
			if(length + postfixSize == prefixSize && length == previousText.Length)
				return new ChangeEvent(prevSelection, currentSelection);

			int start = prefixSize;
			// The removed old text runs from start to end, and the inserted new text runs from
			// prefixSize to length + postfixSize.
			int end = previousText.Length + postfixSize;
			int difference = end - start;
			string oldText = "";
			if(difference > 0) 
			{
				StringBuilder builder = new StringBuilder(end - start);
				for(int i = start; i < end; i ++)
					builder.Append(previousText[i]);
				oldText = builder.ToString();
			}

			// retrieve current state of document
			int csStart = prefixSize;
			int csEnd = length + postfixSize;
			
			string cachedDocumentRange = editor.GetTextRange(new CHARRANGE(csStart, csEnd));
			// The cache is brought up to the current text so that the next analysis only compares
			// against this state.
			UpdateText(start, end - start, cachedDocumentRange);
			return new ChangeEvent(prefixSize,
				prevSelection, oldText,
				currentSelection,
				cachedDocumentRange);
		}			
		
		/// <summary>
		/// Redoes the change based on the change event passed
		/// </summary>
		/// <param name="change"></param>
		public void Redo(ChangeEvent change) 
		{
			// Redo and Undo only move the cache and stored selection; they assume the editor text
			// is changed to match separately.
			UpdateText(change.Start, change.TextBefore.Length, change.TextAfter);
			storedSelection = change.SelectionAfter;
		}

		/// <summary>
		/// undoes the change based on the change event passed
		/// </summary>
		/// <param name="change"></param>
		public void Undo(ChangeEvent change) 
		{
			UpdateText(change.Start, change.TextAfter.Length, change.TextBefore);
			storedSelection = change.SelectionBefore;
		}

		/// <summary>
		/// Updates the cached strings that are kepts to analyze changes
		/// </summary>
		/// <param name="start">starting position to update text</param>
		/// <param name="length">length of the update</param>
		/// <param name="text">the new text at the specified region</param>
		private void UpdateText(int start, int length, string text) 
		{
			// A negative start or null text leaves the cache unchanged.
			if(start >= 0 && text != null) 
			{
				if(length > 0)
					previousText.Remove(start, length);

				if(text.Length != 0)
					previousText.Insert(start, text);
			}
		}		
		#endregion
	}
}
