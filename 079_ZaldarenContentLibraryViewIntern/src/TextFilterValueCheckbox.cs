/*
 * Check box bound to one filter value item. Clicking it applies or removes the filter. The item's
 * Updated event pushes enabled and applied state back into the control, marshalled onto the UI
 * thread. Painting is done here rather than by the base: the item supplies check and text colours
 * for the current check state, and the control falls back to its own colours when the item returns
 * Color.Empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal
{
    internal sealed class TextFilterValueCheckbox : MetroCheckBox
    {
        private readonly IFilterValueItem filterValueItem;
        private readonly ITabFocusManager tabFocusManager;
        private IContainer components;

        /// <summary>
        /// Offsets the drawn text by one pixel.
        /// </summary>
        protected override int TextOffset
        {
            get { return 1; }
        }

        public TextFilterValueCheckbox(IFilterValueItem filterValueItem, ITabFocusManager tabFocusManager)
        {
            InitializeComponent();
            this.filterValueItem = filterValueItem;
            this.tabFocusManager = tabFocusManager;

            Text = filterValueItem.DisplayValue;
            Enabled = filterValueItem.IsEnabled;
            Checked = filterValueItem.IsApplied;
            // Turns off mnemonics, so an ampersand in a display value is drawn literally and does
            // not create an access key.
            UseMnemonic = false;

            // Declared before it is assigned so the lambda can pass itself to Invoke and re-run on
            // the UI thread.
            EventHandler filterValueItemUpdatedEventHandler = null;
            filterValueItemUpdatedEventHandler = (sender, args) =>
            {
                if ( InvokeRequired )
                {
                    Invoke(filterValueItemUpdatedEventHandler);
                    return;
                }

                Enabled = filterValueItem.IsEnabled;
                Checked = filterValueItem.IsApplied;
            };

            filterValueItem.Updated += filterValueItemUpdatedEventHandler;
        }

        /// <summary>
        /// Checked is read after base.OnClick, so the filter follows the state the base click
        /// handling leaves behind.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if ( Checked )
            {
                filterValueItem.Apply();
            }
            else
            {
                filterValueItem.Remove();
            }
        }

        /// <summary>
        /// Repaints so the focus rectangle appears or disappears.
        /// </summary>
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

        /// <summary>
        /// Does not call base.OnPaint, so everything visible comes from this method.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // Uses the full client rectangle rather than the clip rectangle, so the whole
            // background is painted before the fill.
            using ( PaintEventArgs paintEventArgs = new PaintEventArgs(e.Graphics, ClientRectangle) )
            {
                InvokePaintBackground(this, paintEventArgs);
            }

            // A Color.Empty check colour means the item has no override, so BackColor is used
            // instead.
            using ( SolidBrush backColorBrush = new SolidBrush(filterValueItem.CalculateCheckColor(CheckBoxState).Equals(Color.Empty) ? BackColor : filterValueItem.CalculateCheckColor(CheckBoxState)) )
            {
                e.Graphics.FillRectangle(backColorBrush, ClientRectangle);
                DoDrawTextGdi32(e.Graphics, Text, filterValueItem.CalculateTextColor(CheckBoxState).Equals(Color.Empty) ? ForeColor : filterValueItem.CalculateTextColor(CheckBoxState));

                // The focus rectangle is drawn only when the control has focus and the tab focus
                // manager asks for one.
                if ( Focused && tabFocusManager.DrawFocusRectangle )
                {
                    ControlPaint.DrawFocusRectangle(e.Graphics, ClientRectangle);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
