using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms
{
	/// <summary>
	/// Rich text box with spell checking off whose paste keeps only the text, recoloured to
	/// ForeColor.
	/// </summary>
	internal class InternalPlainRichText : RichTextBoxEx
	{
		public InternalPlainRichText() : base()
		{
			this.SpellChecker = null;
		}
		


        /// <summary>
        /// Overrides the Paste method to paste as plain text.
        /// </summary>
        public new void Paste()
        {
			// Read before base.Paste so its length marks how much was inserted at the caret.
			string text = ClipboardEx.GetText(TextDataFormat.UnicodeText);
			int nStart = this.SelectionStart;
			int originalSelectionLength = this.SelectionLength;
			try
			{
				base.Paste();

				if(text.Length > 0)
				{
					this.SelectionStart = nStart;
					this.SelectionLength = text.Length;

					// Read the current character format of the pasted selection.

					CHARFORMAT cf = new CHARFORMAT();
					cf.cbSize = Marshal.SizeOf(cf);

					user32.SendMessage(new HandleRef(this,Handle), Messages.EM_GETCHARFORMAT, 
						Constants.SCF_SELECTION, ref cf);

					// Now set the CHARFORMAT color to desired value in SetSelectionCharFormat call.

					cf.dwMask = CharFormatMask.CFM_COLOR;
					cf.crTextColor = ColorTranslator.ToWin32(this.ForeColor);
					cf.dwEffects = 0;
					user32.SendMessage(new HandleRef(this,Handle), Messages.EM_SETCHARFORMAT, Constants.SCF_SELECTION, ref cf);
				}

			}
			finally
			{
				// Restores the selection the caller had before pasting, even when the paste or
				// recolouring fails.
				this.SelectionStart = nStart;
				this.SelectionLength = originalSelectionLength;

			}
		}


	}
}
