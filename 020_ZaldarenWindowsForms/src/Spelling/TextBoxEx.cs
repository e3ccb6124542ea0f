using System.Windows.Forms;
using System.ComponentModel;
using System;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Drawing;
using Zaldaren.Model;

namespace Zaldaren.Windows.Forms.Spelling
{
    public class TextBoxEx : RichTextBoxEx
    {
        public TextBoxEx()
        {
            // The single-line choice is fixed here; a window style of an existing handle does not
            // follow the property, so the handle is rebuilt.
            base.Multiline = false;
            // re-create handle as we changed multiline
            base.RecreateHandle();
        }

        /// <summary>
        /// Override copy implementation.
        /// </summary>
        public override void Copy()
        {
            // only copy if there's something selected
            if (this.SelectedText.Length > 0)
            {
                // Copies the selection as plain text only, so formatting never reaches the
                // clipboard.
                ClipboardEx.SetText(this.SelectedText);
            }
        }

        /// <summary>
        /// Override paste implementation.
        /// </summary>
        public override void Paste()
        {
            // only allow plain text as a TextBox doesn't support it
            Paste(DataFormats.GetFormat(DataFormats.UnicodeText));
        }


        protected override PasteFormatting DefaultPasteFormatting
        {
            get { return PasteFormatting.UnicodeText; }
        }

        /// <summary>
        /// Override cut implementation.
        /// </summary>
        public override void Cut()
        {
            // first copy and then delete the selection.
            Copy();
            // Clearing the selection after Copy keeps cut text on the clipboard; with nothing
            // selected, this sets an empty string and removes nothing.
            this.SelectedText = "";
        }

        /// <summary>
        /// A proxy for the EM_SETMARGIN message
        /// </summary>
        private int leftmargin = 0;
        [DefaultValue(0)]
        public int LeftMargin
        {
            get { return leftmargin; }
            set
            {
                // Negative margins are ignored silently and the old value stays.
                if (value < 0)
                    return;

                leftmargin = value;
                // Without a handle the value is only stored; OnHandleCreated applies it once the
                // window exists.
                if (this.IsHandleCreated)
                    this.updateMargin();

            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            // call base event first
            base.OnHandleCreated(e);

            // set margin once if available
            if (leftmargin > 0)
                this.updateMargin();
        }

        private void updateMargin()
        {
            // The margin goes in the low word of the message value, so only the low 16 bits of the
            // number are used.
            user32.SendMessage(this.Handle, Messages.EM_SETMARGINS, (IntPtr)EM_MARGINS.EC_LEFTMARGIN, (IntPtr)gdi32.LoWord(leftmargin));
        }
    }
}
