/*
 * Provides a combo-box-style control that draws itself from state images and hosts a PopupOptions
 * list inside a Popup. A mouse press toggles the popup unless Locked is set, and the list's
 * selection is re-raised as this control's SelectionChanged. Showing or hiding the popup is
 * wrapped in BeginItemUpdate/EndItemUpdate. When the update count returns to zero, the popup's
 * height is set to the list's BestHeight, and its width either matches the control or keeps its
 * larger size with a window region cut to shape. StartPaintTimer runs a background thread that
 * invalidates the control every 100 ms until EndPaintTimer signals it. SetImages supplies the
 * images OnPaint draws and sets the control's size.
 */
using Zaldaren.Windows.Forms.Metro;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Capture.Properties;
using Zaldaren.Resources;
using Zaldaren.Capture.Resources;
using Zaldaren.Diagnostics;
using Zaldaren.Runtime.InteropServices;
using System.Threading;
using Zaldaren.Drawing;
using System.Drawing;
using Microsoft.Extensions.Logging;

namespace Zaldaren.Capture.Controls.RecordingCombo
{
    public sealed class RecordingComboBox<T> : UserControl where T:class, IRecordingComboBoxItem
    {
        public RecordingComboBox()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            AutoScaleMode = AutoScaleMode.None;
            Drawing.Text.Fonts.ScaleFonts(this);

            dropdown = new PopupOptions<T>();
            dropdown.Left = Left;
            dropdown.Top = Top - Height;
            dropdown.Width = Width;

            // Selection made in the list is passed on to this control's subscribers.
            dropdown.SelectionChanged += new EventHandler(dropdown_SelectionChanged);

            dropdownpopup = new Popup(this, dropdown);
            dropdownpopup.ShowingAnimation = PopupAnimations.BottomToTop | PopupAnimations.Roll;
            dropdownpopup.HidingAnimation = PopupAnimations.TopToBottom | PopupAnimations.Roll;
            dropdownpopup.DropShadowEnabled = false;
            // Keeps showingdropdown in step when the popup closes by itself.
            dropdownpopup.Closed += new ToolStripDropDownClosedEventHandler(dropdownpopup_Closed);
        }

        readonly Popup dropdownpopup;
        readonly PopupOptions<T> dropdown;

        private void dropdown_SelectionChanged(object sender, EventArgs e)
        {
            NotifySelectionChanged();
        }

        public event EventHandler SelectionChanged;

        private void NotifySelectionChanged()
        {
            if (SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Selects the first item that is a TFilter and satisfies selector. If no item matches,
        /// index 0 is selected rather than -1. With items A, B, C where only C matches, the index
        /// becomes 2. SelectionChanged is raised in either case.
        /// </summary>
        public void Select<TFilter>(Predicate<TFilter> selector) where TFilter:class
        {
            int newindex = 0;

            foreach (var item in this.Items)
            {
                TFilter converted = item as TFilter;

                if (converted != null)
                {
                    if (selector(converted))
                    {
                        newindex = Array.IndexOf(this.Items, item);
                        break;
                    }
                }
            }

            this.SelectedIndex = newindex;
        }

        public T SelectedItem
        {
            get { return dropdown.SelectedItem; }
        }

        public int SelectedIndex
        {
            get { return dropdown.SelectedIndex; }
            set
            {
                // Forwards the value without a range check and raises SelectionChanged even when
                // the index is unchanged.
                dropdown.SelectedIndex = value;
                NotifySelectionChanged();
            }
        }

        BitmapWrapper selectedimage;
        BitmapWrapper hoveredimage;
        BitmapWrapper unhoveredimage;
        BitmapWrapper lockedimage;

        /// <summary>
        /// lockedId may be null or empty, in which case no locked image is loaded. The control
        /// takes the size of the normal image.
        /// </summary>
        public void SetImages(string selectedId, string hoveredId, string normalId, string lockedId)
        {
            hoveredimage = CaptureResources.GetComboImage(hoveredId);
            unhoveredimage = CaptureResources.GetComboImage(normalId);
            selectedimage = CaptureResources.GetComboImage(selectedId);

            if (!string.IsNullOrEmpty(lockedId))
            {
                lockedimage = CaptureResources.GetComboImage(lockedId);
            }

            base.Width = unhoveredimage.Width;
            base.Height = unhoveredimage.Height;
        }

        bool showingdropdown = false;

        private bool ShowingDropdown
        {
            get
            {
                return showingdropdown;
            }
            set
            {
                Loggers.Capture.LogTrace("ShowingDropDown Changed to {ShowingDropdown}", value);

                // Updating is true while the popup is shown or hidden. The closing EndItemUpdate
                // resizes the popup. If Show or Hide throws, the flag keeps its old value, but the
                // count is still restored.
                if (showingdropdown != value)
                {
                    BeginItemUpdate();

                    try
                    {
                        if (showingdropdown)
                        {
                            dropdownpopup.Hide();
                        }
                        else
                        {
                            dropdownpopup.Show(this);
                        }

                        showingdropdown = value;
                    }
                    finally
                    {
                        EndItemUpdate();
                    }
                }
            }
        }

        bool hovered;

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            Focus();

            hovered = true;
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            hovered = false;
            Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Raises MouseUp on press. base.OnMouseDown is not called, so the MouseDown event is
            // not raised.
            OnMouseUp(e);

            if (!Locked)
            {
                ShowingDropdown = !ShowingDropdown;
                Invalidate();
            }
        }

        private void dropdownpopup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            // After an application focus change the flag stays true, so the next press sets it to
            // false and calls Hide rather than Show.
            if (e.CloseReason != ToolStripDropDownCloseReason.AppFocusChange)
            {
                showingdropdown = false;
            }

            Invalidate();
        }

        public bool Locked { get; set; }


        private readonly System.Drawing.Image workingimage = StockResources.GetSharedImage(StockImages.CaptureWindow5PercentLightGray);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            Graphics g = e.Graphics;
            Rectangle contentRect = ClientRectangle;

            // Background image precedence: locked, then popup open, then hovered, then normal.
            if (Locked)
            {
                g.DrawImage(lockedimage, contentRect);
            }
            else if (dropdown.Visible)
            {
                g.DrawImage(selectedimage, contentRect);
            }
            else if (hovered)
            {
                g.DrawImage(hoveredimage, contentRect);
            }
            else
            {
                g.DrawImage(unhoveredimage, contentRect);
            }

            // Overlay precedence: the working image while Updating, then DefaultValue text, then
            // the selected item's own painting. The working image fills a square the control's
            // height, inset by 3; a height of 30 gives a 24×24 image at (3, 3). The right 25
            // pixels are left free for the other two overlays.
            if (Updating)
            {
                Rectangle r = new Rectangle(0, 0, Height, Height);
                r.Inflate(-3, -3);

                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.DrawImage(workingimage, r);
            }
            else if (DefaultValue != null)
            {
                Rectangle r = contentRect;
                r = r.TrimRight(25);

                PaintDefaultText(g, r);
            }
            else if (dropdown.SelectedItem != null)
            {
                Rectangle r = contentRect;
                r = r.TrimRight(25);

                dropdown.SelectedItem.PaintSelectedItem(g, r);
            }
        }

        private void PaintDefaultText(System.Drawing.Graphics g, System.Drawing.Rectangle contentRect)
        {
            // The text area is inset 10 on the left and 5 at the top and bottom, and the text is
            // left-aligned and vertically centred.
            contentRect = contentRect.TrimLeft(10);
            contentRect = contentRect.TrimTop(5);
            contentRect = contentRect.TrimBottom(5);

            using (var font = new DeviceIndependentFont(MetroTheme.Fontname, 12, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true))
            {
                using (StringFormat format = new StringFormat(StringFormatFlags.NoWrap)
                {
                    LineAlignment = StringAlignment.Center,
                    Alignment = StringAlignment.Near,
                    Trimming = StringTrimming.EllipsisCharacter
                })
                {
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                    g.DrawString(this.DefaultValue.ToString(), font, Brushes.White, contentRect, format);
                }
            }
        }

        public void StartPaintTimer()
        {
            // lock(this) pairs with EndPaintTimer so stopevent is not read while it is being
            // replaced.
            lock (this)
            {
                this.stopevent = new ManualResetEvent(false);
                this.paintTimerThread = new Thread(PaintTimerThreadWorker);
                this.paintTimerThread.Name = "Recording Combo Box Paint Timer Thread";
                this.paintTimerThread.Start(this);
            }
        }

        public void EndPaintTimer()
        {
            lock (this)
            {
                if (this.stopevent != null)
                {
                    this.stopevent.Set();
                }
            }
        }

        internal ManualResetEvent stopevent;

        Thread paintTimerThread;

        /// <summary>
        /// Invalidates the control, then waits up to 100 ms on stopevent. WaitOne returns true once
        /// the event is set, which ends the loop.
        /// </summary>
        public static void PaintTimerThreadWorker(object data)
        {
            bool stop = false;

            RecordingComboBox<T> comboBox = (RecordingComboBox<T>)data;

            // A null argument casts to null, and the worker exits at once.
            if (comboBox == null)
            {
                return;
            }

            do
            {
                // Repaint until the stop event is signalled.
                comboBox.Invalidate();

                // Break out on stopevent signal.  Otherwise, wait 100 milliseconds before repainting.
                if (comboBox.stopevent.WaitOne(100, false))
                {
                    stop = true;
                }

            } while (!stop);
        }

        public T[] Items { get { return dropdown.Items; } }

        public int IndexOf(T item)
        {
            return Array.IndexOf(Items, item);
        }

        /// <summary>
        /// Widens the popup to the text width plus 50 when that is larger. For example, text 120
        /// wide and a popup 100 wide give 170. Returns the index of the first equal item, so a
        /// duplicate reports the earlier position.
        /// </summary>
        public int AddItem(T item)
        {
            dropdown.AddItem(item);
            Size itemSize = PopupOptions<T>.GetTextSize(item);
            dropdownpopup.Width = Math.Max(itemSize.Width + 50, dropdownpopup.Width);

            return IndexOf(item);
        }

        /// <summary>
        /// Nesting depth of BeginItemUpdate calls; Updating is true while it is above zero.
        /// </summary>
        int updatecount;

        public bool Updating
        {
            get
            {
                return updatecount > 0;
            }
        }

        public void BeginItemUpdate()
        {
            updatecount = System.Threading.Interlocked.Increment(ref updatecount);
        }
        
        public void EndItemUpdate()
        {
            updatecount = System.Threading.Interlocked.Decrement(ref updatecount);

            // Runs only when the outermost update ends. If the popup is no wider than the control,
            // it takes the control's width. Otherwise a region covering the whole popup is built,
            // and when the popup's bottom sits at the control's top on screen, a 7-pixel strip to
            // the right of the control's width is cut from its bottom. With a control 100 wide and
            // a popup 170 by 85, the cut rectangle is (100, 78, 70, 7).
            if (updatecount == 0)
            {
                dropdownpopup.Height = dropdown.BestHeight;
      
                if (dropdownpopup.Width <= Width)
                {
                    dropdownpopup.Width = Width;
                }
                else if (dropdownpopup.Width > Width)
                {
                    using (var r = new Region(new Rectangle(0, 0, dropdownpopup.Width, dropdownpopup.Height)))
                    {
                        if (Parent != null)
                        {
                            if (dropdownpopup.Bottom == Parent.PointToScreen(this.Location).Y)
                            {
                                Rectangle r2 = new Rectangle(Width, dropdownpopup.Height - 7, dropdownpopup.Width - Width, 7);
                                r.Exclude(r2);
                            }
                        }

                        using (var clipGraphics = Graphics.FromHwnd(this.Handle))
                        {
                            IntPtr hRegion = r.GetHrgn(clipGraphics);
                            // The redraw flag follows whether this control's window is visible.
                            var regionSet = Zaldaren.Runtime.InteropServices.user32.SetWindowRgn(dropdownpopup.Handle, hRegion, Zaldaren.Runtime.InteropServices.user32.IsWindowVisible(this.Handle));
                            // SetWindowRgn takes ownership of the region handle on success, so
                            // ReleaseHrgn frees it only when the call fails.
                            if (!Convert.ToBoolean(regionSet))
                            {
                                r.ReleaseHrgn(hRegion);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// When set, its text is painted in place of the selected item. Passing null to
        /// SetDefaultValue brings back the selection display.
        /// </summary>
        public T DefaultValue { get; private set; }

        public void SetDefaultValue(T dimension)
        {
            this.DefaultValue = dimension;
        }

        protected override void WndProc(ref Message m)
        {
            // KLUDGE: Lock window handle capture if form is locked! This is horrible since there is no way to detect this is necessary and trap it down the line!
            if (m.Msg == WMessages.WM_NCHITTEST)
            {
                // While locked, hit tests report HTTRANSPARENT, so mouse input goes to the window
                // underneath. All other messages go through normally.
                if (Locked)
                {
                    m.Result = new IntPtr((int)HitTestCode.HTTRANSPARENT);
                }
                else
                {
                    base.WndProc(ref m);
                }
            }
            else
            {
                base.WndProc(ref m);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The base control is disposed first, then the state images, the popup and the list it
            // hosts.
            base.Dispose(disposing);

            if (disposing)
            {
                selectedimage?.Dispose();
                hoveredimage?.Dispose();
                unhoveredimage?.Dispose();
                lockedimage?.Dispose();

                dropdownpopup?.Dispose();
                dropdown?.Dispose();
            }
        }
    }
}
