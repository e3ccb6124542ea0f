/*
 * Plain text pane that highlights one externally chosen range, FocusedRange, through the
 * spell-checked document chain.
 */
using Zaldaren.Text;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using System.ComponentModel;

namespace Zaldaren.Windows.Forms
{
    internal class PlainSpellCheckedTextPane : PlainTextPane
    {
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Range FocusedRange { get; set; }
        protected override SpellCheckedDocument CreateDocument()
        {
            return new PlainSpellCheckedTextDocument(editor, this);
        }

        public PlainSpellCheckedTextPane()
        {
            // Replaces the 11-point font set by the base constructor with a 9.75-point one
            // multiplied by DisplayUnit.ScaleFactor.
            this.DisplayFont = new GdiFont(Metro.MetroTheme.Fontname, 9.75f * (float)DisplayUnit.ScaleFactor);
        }
    }
}
