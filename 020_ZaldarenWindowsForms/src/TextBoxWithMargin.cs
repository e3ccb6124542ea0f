/*
 * A TextBox with a settable left text margin in pixels, sent to the native control with
 * EM_SETMARGINS. The margin is applied when it changes while a handle exists, and again when a
 * handle is created, because a new native control starts without it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms
{
    public class TextBoxWithMargin : TextBox
    {
        private int leftmargin;

        [DefaultValue( 0 )]
        public int LeftMargin
        {
            get
            {
                return leftmargin;
            }

            set
            {
                // Negative values are ignored silently, and the previous margin stays.
                if( value < 0 )
                {
                    return;
                }

                leftmargin = value;
                if( IsHandleCreated )
                {
                    updateMargin();
                }
            }
        }

        protected override void OnHandleCreated( EventArgs e )
        {
            base.OnHandleCreated( e );
            // A zero margin sends no message on a new handle.
            if( this.leftmargin > 0 )
            {
                this.updateMargin();
            }
        }

        private void updateMargin()
        {
            // The EC_LEFTMARGIN flag limits the change to the left margin, and the margin travels
            // in the low word of lParam.
            user32.SendMessage( Handle, Messages.EM_SETMARGINS, new IntPtr( 0x0001 ), new IntPtr( gdi32.LoWord( leftmargin ) ) );
        }
    }
}
