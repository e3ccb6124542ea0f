/*
 * Inner text box of a RibbonSpinButtonEx. It repaints its owning spin control on mouse enter,
 * mouse leave and focus changes, so the owner's frame follows activity inside the box, which the
 * owner's own mouse and focus handlers would not see.
 */
using System;
using System.ComponentModel;

namespace Zaldaren.Windows.Forms
{
    [ToolboxItem(false), Browsable(false)]
    internal class RibbonSpinTextBox : SpinTextBox
    {
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            InvalidateParent();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            InvalidateParent();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);

            InvalidateParent();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);

            InvalidateParent();
        }

        private void InvalidateParent() => SpinButton.Invalidate();

        public RibbonSpinTextBox(RibbonSpinButtonEx spinButton) : base(spinButton)
        {
        }
    }
}
