/*
 * Restyles the base spin control for a ribbon with the MetroTheme window background and
 * tool-button border colours. Its parts are a RibbonSpinTextBox and RibbonArrowButtons 17 pixels
 * wide, and it always reports the default cursor. Mouse and focus changes only trigger a repaint,
 * and the frame colour is recomputed in FrameColor. DoUpdate also clears the indeterminate state
 * when the typed number differs from Value.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms
{
    [ToolboxItem(true), Browsable(true)]
    public class RibbonSpinButtonEx : SpinButtonEx
    {
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Invalidate();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Invalidate();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Invalidate();
        }

        protected override Color CalcBackColor() => MetroTheme.ColorTable.WindowColor;

        public override Color FrameColor()
        {
            // Hover is checked first, so a disabled control under the cursor still shows the hover
            // border.
            if (IsMouseInControlOrChildren)
            {
                return MetroTheme.ColorTable.ToolButtonBorderHoverColor;
            }

            return !Enabled
                ? MetroTheme.ColorTable.ToolButtonBorderDisabledColor
                : MetroTheme.ColorTable.ToolButtonBorderColor;
        }

        protected override SpinTextBox CreateTextBox() => new RibbonSpinTextBox(this);

        protected override ArrowButton CreateArrowButton(int h, int t, int l, bool isUp)
        {
            return new RibbonArrowButton(this, 17, h, t, l, isUp);
        }

        protected override bool IncludeCornersInRegion => true;

        /// <summary>
        /// The getter always reports the default arrow whatever was assigned. It also clears a
        /// per-control UseWaitCursor when the application-wide wait cursor is off.
        /// </summary>
        public override Cursor Cursor
        {
            get
            {
                if (UseWaitCursor && !Application.UseWaitCursor)
                {
                    UseWaitCursor = false;
                }

                return Cursors.Default;
            }

            set
            {
                base.Cursor = value;
            }
        }

        /// <summary>
        /// Public entry that applies the typed text immediately through the same DoUpdate path.
        /// </summary>
        public void CommitSpinner() => DoUpdate();

        protected override void DoUpdate()
        {
            // PostFix is removed before parsing. With PostFix " px", Value 2 and text "2.5 px",
            // "2.5" parses and differs beyond 1e-05, so indeterminate is cleared before the base
            // update. Unparsable text leaves the flag unchanged.
            if (double.TryParse(string.IsNullOrEmpty(PostFix) ? TextBox.Text : TextBox.Text.Replace(PostFix, string.Empty), out double value) && !FloatingPointHelper.Equal(value, Value, 1e-05))
            {
                indeterminate = false;
            }

            base.DoUpdate();
        }
    }
}
