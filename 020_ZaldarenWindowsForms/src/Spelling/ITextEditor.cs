/*
 * Internal read-only view of editor text, its length and the selection range.
 */
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Spelling
{
	internal interface ITextEditor
	{
		string GetTextRange(CHARRANGE range);
		CHARRANGE SelectionRange{get;}
		string Text{get;}
		int TextLength{get;}
	}
}
