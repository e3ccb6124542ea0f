/*
 * Contract for cut, copy and paste, each paired with its own availability flag.
 */
using System;

namespace Zaldaren.Windows.Forms.Spelling
{
	public interface IClipboard
	{
		void Copy();
		bool CanCopy{get;}

		void Paste();
		bool CanPaste{get;}

		void Cut();
		bool CanCut{get;}

		event EventHandler ClipboardChanged;
	}
}
