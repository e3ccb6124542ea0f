/*
 * Extends the rich text box with printing into a device context or bitmap, line measurement, and
 * nested guards over events, undo, painting and redraw. The character and paragraph format helpers
 * build on these guards. BeginUpdate and EndUpdate form the outer guard: the outermost pair
 * freezes the control, turns off redraw, suppresses change events and saves the scroll position
 * and selection, then restores them in reverse. The per-character format readers and writers move
 * the selection one character at a time, so their instance overloads run inside that guard. Each
 * guard is a counter that acts only on its outermost call, so calls must be balanced.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Spelling
{
    public partial class RichTextBoxEx
        : RichTextBox,
            IAutoScaleFont,
            IBlock
    {
        /// <summary>
        /// Turning Multiline off also forces AutoSize on, so a single-line box sizes itself to its
        /// font.
        /// </summary>
        public override bool Multiline
        {
            get => base.Multiline;
            set
            {
                base.Multiline = value;
                if (!Multiline)
                    AutoSize = true;
            }
        }

        /// <summary>
        /// AutoSize is tied to Multiline: the getter reports !Multiline, and the setter ignores the
        /// value given and writes !Multiline into the base property.
        /// </summary>
        public override bool AutoSize
        {
            get => !Multiline;
            set => base.AutoSize = !Multiline;
        }

        /// <summary>
        /// EM_GETIMECOMPMODE returns zero when no IME composition mode is active, so any nonzero
        /// result reads as true.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool IsIme
            => user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETIMECOMPMODE, 0, 0) != IntPtr.Zero;

        public bool IsInitialized
            => !IsDisposed && Visible;

        /// <summary>
        /// The timer is stopped and the spell checker detached before the base control releases its
        /// handle, so no pending check runs against a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                StopTimer();
                checking = false;
                SpellChecker = null;
            }

            base.Dispose(disposing);
        }

        public void Print(Graphics g, Rectangle bounds)
            => Print(Handle, g, bounds);

        /// <summary>
        /// Renders all of the text straight into hdc, sizing the layout rectangle from the window's
        /// client area converted to twips with the device's own pixels per inch.
        /// </summary>
        public static void Print(IntPtr hwnd, IntPtr hdc, Rectangle bounds)
        {
            // Get device resolution
            var SizeX = gdi32.GetDeviceCaps(hdc, DeviceCap.LOGPIXELSX);
            var SizeY = gdi32.GetDeviceCaps(hdc, DeviceCap.LOGPIXELSY);

            // Get Control's size in twips
            var ClientRect = new RECT();
            user32.GetClientRect(hwnd, ref ClientRect);

            // Pixels become twips as pixels * 1440 / dpi: a client width of 800 at 96 dpi gives
            // 800 * 1440 / 96 = 12000 twips.
            var rect = new RECT(0, 0, (int)(ClientRect.Right * 1440f / SizeX),
                (int)(ClientRect.Bottom * 1440f / SizeY) * 2);

            var rectPage = rect;

            // A range of 0 to -1 covers the whole text, and using the same DC as render and target
            // lays the text out for the device it is drawn on.
            var fmt = new FORMATRANGE
            {
                chrg = new CHARRANGE
                {
                    cpMin = 0,
                    cpMax = -1
                },
                hdc = hdc,
                hdcTarget = hdc,
                rc = rect,
                rcPage = rectPage
            };

            // A wParam of 1 renders the content; a zero lParam then frees the cached formatting.
            user32.SendMessage(hwnd, Messages.EM_FORMATRANGE, 1, ref fmt);
            user32.SendMessage(hwnd, Messages.EM_FORMATRANGE, 0, 0);
        }

        /// <summary>
        /// Draws the whole text into a Graphics, placing it in bounds. It does this through a raw
        /// HDC that is always released, even when the formatting messages throw.
        /// </summary>
        public static void Print(IntPtr hwnd, Graphics g, Rectangle bounds)
        {
            // Pixels are scaled to twips, at 1440 per inch. At 96 pixels per inch each pixel is 15
            // twips, so the factor is 15 * 96 / 96 = 15 on that display, and bounds.Right =
            // 100 becomes 1500.
            var pageSize = 15 * (96f / Twips.PixelsPerInchX);

            // The target rectangle is bounds converted to twips. The page rectangle is the clip
            // area's width and bottom in twips, measured from the origin.
            var rect = new RECT((int)(bounds.Left * pageSize), (int)(bounds.Top * pageSize), (int)(bounds.Right * pageSize), (int)(bounds.Bottom * pageSize));
            var rectPage = new RECT(0, 0, (int)(g.ClipBounds.Width * pageSize), (int)(g.ClipBounds.Bottom * pageSize));

            // While the HDC is held, the Graphics object must not be drawn on; the outer finally
            // hands it back with ReleaseHdc.
            var hdc = g.GetHdc();
            try
            {
                var fmt = new FORMATRANGE
                {
                    chrg = new CHARRANGE
                    {
                        cpMin = 0,
                        cpMax = -1
                    },
                    hdc = hdc,
                    hdcTarget = hdc,
                    rc = rect,
                    rcPage = rectPage
                };

                var lParam = new IntPtr(1);
                gdi32.SetBkMode(hdc, 1);
                // The old mapping mode is kept so it can be put back once rendering is done. Under
                // MM_TEXT the DC maps one logical unit to one pixel.
                var oldMapMode = gdi32.SetMapMode(hdc, MapMode.MM_TEXT);
                // EM_FORMATRANGE takes its FORMATRANGE by pointer, so the structure is copied into
                // unmanaged memory. The inner finally frees that memory.
                var lpmem = Marshal.AllocCoTaskMem(Marshal.SizeOf(fmt) * 2);
                try
                {
                    Marshal.StructureToPtr(fmt, lpmem, false);
                    // Clearing the control's cached format state first keeps a previous formatting
                    // pass from affecting this render. The finally clears it again after drawing.
                    user32.SendMessage(hwnd, Messages.EM_FORMATRANGE, 0, 0);
                    user32.SendMessage(hwnd, Messages.EM_FORMATRANGE, lParam, lpmem);
                }
                finally
                {
                    user32.SendMessage(hwnd, Messages.EM_FORMATRANGE, 0, 0);
                    Marshal.FreeCoTaskMem(lpmem);
                }

                gdi32.SetMapMode(hdc, oldMapMode);
            }
            finally
            {
                g.ReleaseHdc(hdc);
            }
        }

        /// <summary>
        /// Returns a new bitmap the size of the control, filled with its back color and with the
        /// whole text drawn over it; the caller owns the bitmap and must dispose it.
        /// </summary>
        public static Bitmap GetBitmap(RichTextBox rtb)
        {
            var bitmap = new Bitmap(rtb.Width, rtb.Height, System.Drawing.Imaging.PixelFormat.Format32bppRgb);
            using (var g = Graphics.FromImage(bitmap))
            {
                g.Clear(rtb.BackColor);
                Print(rtb.Handle, g, new Rectangle(0, 0, rtb.Width, rtb.Height));
            }

            return bitmap;
        }

        /// <summary>
        /// EM_LINEINDEX returns the index of the first character of the given line, or -1 when the
        /// line does not exist.
        /// </summary>
        public int GetCharIndexFromLine(int lineindex)
            => (int)user32.SendMessage(new HandleRef(this, Handle), Messages.EM_LINEINDEX, lineindex, 0);

        // in pixels
        public int GetLineHeightFromLine(int lineNumber)
        {
            // The height is the vertical gap between the first character of this line and the
            // first character of the next. If the tops are at 34 and 51, the line is 17 pixels
            // high. When there is no next line, the index is -1 and the control's Height is used
            // as the bottom.
            var ch = GetFirstCharIndexFromLine(lineNumber);
            var ptTop = GetPositionFromCharIndex(ch);		// Point of top


            ch = GetFirstCharIndexFromLine(++lineNumber);
            var ptBottom = GetPositionFromCharIndex(ch);		// Point of bottom
            if (ch == -1)
                ptBottom.Y = Height;						// bottom line; use total height of RTB
            return ptBottom.Y - ptTop.Y;
        }

        // Count the number of characters in line lineindex
        public int GetLineLength(int lineindex)
        {
            // EM_LINELENGTH takes a character index, not a line number, and returns the length of
            // the line holding that character; the line's first index is looked up first.
            var pos = GetCharIndexFromLine(lineindex);
            return (int)user32.SendMessage(new HandleRef(this, Handle), Messages.EM_LINELENGTH, pos, 0);
        }

        // Suppress events
        public void SuppressEvents()
        {
            // Only the first nested call saves the current event mask and clears it, so inner
            // calls neither lose nor overwrite the saved mask.
            eventcount++;
            if (eventcount == 1)
            {
                eventmask = user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETEVENTMASK, 0, 0);
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETEVENTMASK, 0, 0);
            }
        }

        /// <summary>
        /// The saved mask is put back only when the count returns to zero. Each RestoreEvents must
        /// match an earlier SuppressEvents.
        /// </summary>
        public void RestoreEvents()
        {
            eventcount--;
            if (eventcount == 0)
            {
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETEVENTMASK, 0, eventmask);
            }
        }

        /// <summary>
        /// Only the 0 to 1 transition suspends undo in the native control; any exception from the
        /// interop call is swallowed, and the counter still rises.
        /// </summary>
        public void SuspendUndo()
        {
            Interlocked.Increment(ref suspendcount);
            if (suspendcount == 1)
            {
                try
                {
                    Runtime.RichTextBoxInterop.SuspendUndo(Handle);
                }
                catch { }
            }
        }

        /// <summary>
        /// Undo is resumed only when the count falls back to zero. A surplus call that drives the
        /// count below zero is reset to zero and ignored.
        /// </summary>
        public void ResumeUndo()
        {
            int count = Interlocked.Decrement(ref suspendcount);
            if (count < 0)
            {
                suspendcount = 0;
                return;
            }

            if (count == 0)
            {
                try
                {
                    Runtime.RichTextBoxInterop.ResumeUndo(Handle);
                }
                catch { }
            }
        }

        public bool UndoSuspended
            => suspendcount > 0;

        /// <summary>
        /// This counter only feeds InMarkup; nothing else is triggered here.
        /// </summary>
        public void BeginMarkup()
            => Interlocked.Increment(ref markupcount);

        /// <summary>
        /// A surplus EndMarkup that would go negative is clamped to zero so later Begin/End pairs
        /// still balance.
        /// </summary>
        public void EndMarkup()
        {
            var count = Interlocked.Decrement(ref markupcount);
            if (count < 0)
            {
                markupcount = 0;
                return;
            }
        }

        public bool InMarkup
            => markupcount > 0;

        /// <summary>
        /// The selection change is sent with undo suspended; because the undo guard nests, this
        /// also works inside an outer SuspendUndo.
        /// </summary>
        public void SetSelection(CHARRANGE range)
        {
            SuspendUndo();
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_EXSETSEL, 0, ref range);
            ResumeUndo();
        }

        // freeze/unfreeze
        public virtual int Freeze()
        {
            // The first Freeze freezes the native control, and if it is shown, hides the caret and
            // stops painting. Later calls just count. The returned value is the new depth.
            if (freezecount == 0)
            {
                try
                {
                    Runtime.RichTextBoxInterop.Freeze(Handle);
                }
                catch { }
                if (Visible)
                {
                    user32.HideCaret(Handle);
                    this.SuspendPainting();
                }
            }

            freezecount++;
            return freezecount;
        }

        public virtual int Unfreeze()
        {
            // When the depth reaches zero, the freeze steps are undone in reverse order: painting
            // resumes, the control is invalidated so the frozen period is redrawn, and the caret
            // is shown again. The remaining depth is returned.
            var count = --freezecount;
            if (count == 0)
            {
                try
                {
                    Runtime.RichTextBoxInterop.UnFreeze(Handle);
                }
                catch { }
                if (Visible)
                {
                    this.ResumePainting();
                    Invalidate();
                    user32.ShowCaret(Handle);
                }
            }

            return count;
        }

        /// <summary>
        /// True while any BeginUpdate is still open.
        /// </summary>
        public bool Updating
            => updatecount > 0;

        /// <summary>
        /// Only the outermost BeginUpdate does the work, so nested updates share one saved state.
        /// </summary>
        public void BeginUpdate()
        {
            updatecount++;
            if (updatecount == 1) // outermost begin
            {
                // Enabled is recorded so EndUpdate turns redraw back on only if this call turned
                // it off.
                Freeze();
                enabled = Enabled;
                if (enabled)
                {
                    user32.SendMessage(new HandleRef(this, Handle), Messages.WM_SETREDRAW, 0, 0);
                }

                // The scroll position and selection are saved after events are suppressed, so the
                // steps that follow can move both and EndUpdate can put them back.
                savescrollpos = ScrollPos;
                SuppressEvents();
                user32.SendMessage(new HandleRef(this, Handle), Messages.EM_EXGETSEL, 0, ref saverange);
            }
        }

        /// <summary>
        /// The outermost EndUpdate undoes BeginUpdate. The selection is restored while events are
        /// still suppressed, so no selection-change notifications fire.
        /// </summary>
        public void EndUpdate(bool repaint, bool restoreSelection)
        {
            --updatecount;
            if (updatecount == 0) // outermost end
            {
                if (restoreSelection)
                    SetSelection(saverange);
                RestoreEvents();
                // Setting the selection can scroll the caret into view, so the saved scroll
                // position is reapplied after it.
                ScrollPos = savescrollpos;
                if (enabled)
                {
                    user32.SendMessage(new HandleRef(this, Handle), Messages.WM_SETREDRAW, 1, 0);
                }
                Unfreeze();
            }
        }

        /// <summary>
        /// Restores the selection saved by the outermost BeginUpdate.
        /// </summary>
        public void EndUpdate(bool repaint)
        {
            EndUpdate(repaint, true);
        }

        /// <summary>
        /// Ends the update with selection restoring on.
        /// </summary>
        public void EndUpdate()
        {
            EndUpdate(true, true);
        }

        /// <summary>
        /// Gets the CharFormat for the current seraction
        /// </summary>
        public CHARFORMAT GetCharFormat()
        {
            // cbSize must be filled in before the message, and wParam 1 (SCF_SELECTION) asks for
            // the format of the current selection.
            CHARFORMAT cf = new CHARFORMAT();
            cf.cbSize = Marshal.SizeOf(cf);
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT, 1, ref cf);
            return cf;
        }


        /// <summary>
        /// Sets the CharFormat for the current seraction
        /// </summary>
        public void SetCharFormat(ref CHARFORMAT cf)
        {
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETCHARFORMAT, 1, ref cf);
        }

        /// <summary>
        /// Gets the ParaFormat for the current seraction
        /// </summary>
        public PARAFORMAT2 GetParaFormat()
        {
            PARAFORMAT2 cf = new PARAFORMAT2();
            // The tab array is allocated at the 32 stops the structure holds, so the message has
            // room to fill it.
            cf.rgxTabs = new int[32];
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, 0, cf);
            // The returned mask keeps only the listed flags that were reported valid, and any
            // other bit is dropped. A set OffsetIndent bit is carried over as Offset.
            ParaFormatMask flags = 0;
            if ((cf.dwMask & ParaFormatMask.Alignment) != 0)
                flags |= ParaFormatMask.Alignment;
            if ((cf.dwMask & ParaFormatMask.LineSpacing) != 0)
                flags |= ParaFormatMask.LineSpacing;
            if ((cf.dwMask & ParaFormatMask.NoLineNumber) != 0)
                flags |= ParaFormatMask.NoLineNumber;
            if ((cf.dwMask & ParaFormatMask.Numbering) != 0)
                flags |= ParaFormatMask.Numbering;
            if ((cf.dwMask & ParaFormatMask.NumberingStart) != 0)
                flags |= ParaFormatMask.NumberingStart;
            if ((cf.dwMask & ParaFormatMask.NumberingStyle) != 0)
                flags |= ParaFormatMask.NumberingStyle;
            if ((cf.dwMask & ParaFormatMask.NumberingTab) != 0)
                flags |= ParaFormatMask.NumberingTab;
            if ((cf.dwMask & ParaFormatMask.Offset) != 0)
                flags |= ParaFormatMask.Offset;
            if ((cf.dwMask & ParaFormatMask.OffsetIndent) != 0)
                flags |= ParaFormatMask.Offset;
            if ((cf.dwMask & ParaFormatMask.RightIndent) != 0)
                flags |= ParaFormatMask.RightIndent;
            if ((cf.dwMask & ParaFormatMask.RtlPara) != 0)
                flags |= ParaFormatMask.RtlPara;
            if ((cf.dwMask & ParaFormatMask.SpaceAfter) != 0)
                flags |= ParaFormatMask.SpaceAfter;
            if ((cf.dwMask & ParaFormatMask.SpaceBefore) != 0)
                flags |= ParaFormatMask.SpaceBefore;
            if ((cf.dwMask & ParaFormatMask.StartIndent) != 0)
                flags |= ParaFormatMask.StartIndent;
            if ((cf.dwMask & ParaFormatMask.TabStops) != 0)
                flags |= ParaFormatMask.TabStops;
            cf.dwMask = flags;
            return cf;
        }


        /// <summary>
        /// Sets the ParaFormat for the current seraction
        /// </summary>
        public void SetParaFormat(ref PARAFORMAT2 pf)
        {
            // Applies pf to the paragraphs touched by the current selection; wParam is unused for
            // this message.
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, 0, pf);
        }

        /// <summary>
        /// Returns a table keyed by character position. An empty range, where cpMin equals cpMax,
        /// runs no iterations and returns an empty table.
        /// </summary>
        public static CharFormatTable GetCharFormats(RichTextBox richTextBox, CHARRANGE charRange)
        {
            CharFormatTable table = new CharFormatTable();
            CHARRANGE cr = new CHARRANGE();
            // The caller's selection is saved first, because each read below moves it.
            user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_EXGETSEL, 0, ref cr);
            CHARRANGE cr1 = charRange.Clone();
            cr1.CollapseTo(cr1.cpMin, 1);
            // This reads one character at a time: the selection is set to [i, i+1) and its format
            // is stored under i, for every i from cpMin up to, not including, cpMax. For
            // example, a range 2..4 reads positions 2 and 3. The caller's selection is restored
            // afterwards.
            while (cr1.cpMax <= charRange.cpMax)
            {
                user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_EXSETSEL, 0, ref cr1);
                CHARFORMAT cf = new CHARFORMAT();
                cf.cbSize = Marshal.SizeOf(cf);
                user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_GETCHARFORMAT, 1, ref cf);
                table.Add(cr1.cpMin, cf);
                cr1.Offset(1);
            }
            user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_EXSETSEL, 0, ref cr);
            return table;
        }

        /// <summary>
        /// Like GetCharFormats, but with paragraph formats. Every position in one paragraph gets
        /// its own entry holding that paragraph's format, so a range inside one paragraph yields
        /// repeated values.
        /// </summary>
        public static ParaFormatTable GetParaFormats(RichTextBox richTextBox, CHARRANGE charRange)
        {
            ParaFormatTable table = new ParaFormatTable();
            CHARRANGE cr = new CHARRANGE();
            user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_EXGETSEL, 0, ref cr);
            CHARRANGE cr1 = charRange.Clone();
            cr1.CollapseTo(cr1.cpMin, 1);
            // Positions run from cpMin to cpMax - 1, one selected character at a time, with the
            // original selection put back afterwards.
            while (cr1.cpMax <= charRange.cpMax)
            {
                user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_EXSETSEL, 0, ref cr1);
                PARAFORMAT2 cf = new PARAFORMAT2();
                cf.rgxTabs = new int[32];
                user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_GETPARAFORMAT, 0, cf);
                table.Add(cr1.cpMin, cf);
                cr1.Offset(1);
            }
            user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_EXSETSEL, 0, ref cr);
            return table;
        }

        /// <summary>
        /// Runs the static reader inside BeginUpdate/EndUpdate, so the per-character selection
        /// moves are not shown and raise no change events.
        /// </summary>
        public CharFormatTable GetCharFormats(CHARRANGE charRange)
        {
            BeginUpdate();
            try
            {
                return GetCharFormats(this, charRange);
            }
            finally
            {
                EndUpdate();
            }
        }

        public ParaFormatTable GetParaFormats(CHARRANGE charRange)
        {
            BeginUpdate();
            try
            {
                return GetParaFormats(this, charRange);
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Reads the formats of the current selection.
        /// </summary>
        public CharFormatTable GetCharFormats()
        {
            CHARRANGE cr = new CHARRANGE();
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_EXGETSEL, 0, ref cr);
            return GetCharFormats(cr);
        }

        /// <summary>
        /// With wParam 0 the message returns the control's default format. When there is no text at
        /// all, the selection format is read instead.
        /// </summary>
        public CHARFORMAT GetDefaultCharFormat()
        {
            CHARFORMAT cf = new CHARFORMAT();
            cf.cbSize = Marshal.SizeOf(cf);
            var res = TextLength == 0 ? Constants.SCF_SELECTION : 0;
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETCHARFORMAT,
                (IntPtr)res, ref cf);
            return cf;
        }

        /// <summary>
        /// Always sets the default format. When the box is empty it also sets the selection format,
        /// so text typed next picks it up. Otherwise the second message writes the default again.
        /// </summary>
        public void SetDefaultCharFormat(CHARFORMAT cf)
        {
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETCHARFORMAT, 0, ref cf);
            var res = TextLength == 0 ? Constants.SCF_SELECTION : 0;
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETCHARFORMAT, (IntPtr)res, ref cf);
        }

        /// <summary>
        /// Reads the paragraph format of the current selection, the same way GetParaFormat does,
        /// but leaves the returned mask as the control reported it.
        /// </summary>
        public PARAFORMAT2 GetDefaultParaFormat()
        {
            PARAFORMAT2 cf = new PARAFORMAT2();
            cf.rgxTabs = new int[32];
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_GETPARAFORMAT, 0, cf);
            return cf;
        }

        /// <summary>
        /// Applies pf to the paragraphs in the current selection, the same way SetParaFormat does.
        /// </summary>
        public void SetDefaultParaFormat(PARAFORMAT2 pf)
        {
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_SETPARAFORMAT, 0, pf);
        }

        /// <summary>
        /// Reads the paragraph formats of the current selection.
        /// </summary>
        public ParaFormatTable GetParaFormats()
        {
            CHARRANGE cr = new CHARRANGE();
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_EXGETSEL, 0, ref cr);
            return GetParaFormats(cr);
        }

        /// <summary>
        /// Writes back a table from GetCharFormats one character at a time, then restores the
        /// caller's selection.
        /// </summary>
        public static void SetCharFormats(RichTextBox richTextBox, CHARRANGE charRange, CharFormatTable formats)
        {
            CHARRANGE cr = new CHARRANGE();
            user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_EXGETSEL, 0, ref cr);
            CHARRANGE cr1 = charRange.Clone();
            cr1.CollapseTo(cr1.cpMin, 1);
            while (cr1.cpMax <= charRange.cpMax)
            {
                user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_EXSETSEL, 0, ref cr1);
                // Writing stops at the first position with no entry. A table read from range 5..8
                // has keys 5, 6 and 7, so writing it to 5..8 applies all three, while writing it
                // to 10..13 applies none, because key 10 is missing.
                if (!formats.ContainsKey(cr1.cpMin)) break;
                var cf = formats[cr1.cpMin];
                user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_SETCHARFORMAT, 1, ref cf);
                cr1.Offset(1);
            }
            user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_EXSETSEL, 0, ref cr);
        }

        /// <summary>
        /// Same stepping as SetCharFormats, but with paragraph formats. Positions in one paragraph
        /// each write to that same paragraph, so the last such position's entry is the one that
        /// stays.
        /// </summary>
        public static void SetParaFormats(RichTextBox richTextBox, CHARRANGE charRange, ParaFormatTable formats)
        {
            CHARRANGE cr = new CHARRANGE();
            user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_EXGETSEL, 0, ref cr);
            CHARRANGE cr1 = charRange.Clone();
            cr1.CollapseTo(cr1.cpMin, 1);
            while (cr1.cpMax <= charRange.cpMax)
            {
                user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_EXSETSEL, 0, ref cr1);
                if (!formats.ContainsKey(cr1.cpMin)) break;
                PARAFORMAT2 cf = formats[cr1.cpMin];
                user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_SETPARAFORMAT, 0, cf);
                cr1.Offset(1);
            }
            user32.SendMessage(new HandleRef(richTextBox, richTextBox.Handle), Messages.EM_EXSETSEL, 0, ref cr);
        }

        /// <summary>
        /// Wraps the static writer in BeginUpdate/EndUpdate to hide the selection moves and events.
        /// </summary>
        public void SetCharFormats(CHARRANGE charRange, CharFormatTable formats)
        {
            BeginUpdate();
            try
            {
                SetCharFormats(this, charRange, formats);
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Applies the table starting at the current selection. Keys must match the selection's
        /// positions, or writing stops at the first missing one.
        /// </summary>
        public void SetParaFormats(ParaFormatTable formats)
        {
            CHARRANGE cr = new CHARRANGE();
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_EXGETSEL, 0, ref cr);
            SetParaFormats(cr, formats);
        }

        /// <summary>
        /// Wraps the static writer in BeginUpdate/EndUpdate to hide the selection moves and events.
        /// </summary>
        public void SetParaFormats(CHARRANGE charRange, ParaFormatTable formats)
        {
            BeginUpdate();
            try
            {
                SetParaFormats(this, charRange, formats);
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Applies the table starting at the current selection. Keys must match the selection's
        /// positions, or writing stops at the first missing one.
        /// </summary>
        public void SetCharFormats(CharFormatTable formats)
        {
            CHARRANGE cr = new CHARRANGE();
            user32.SendMessage(new HandleRef(this, Handle), Messages.EM_EXGETSEL, 0, ref cr);
            SetCharFormats(cr, formats);
        }

        /// <summary>
        /// For a hyperlink format, the id is carried in the LCID field and turned back into a Guid.
        /// Any other format gives Guid.Empty.
        /// </summary>
        public virtual Guid GetHyperlinkId(CHARFORMAT cf)
        {
            if (IsHyperlink(cf))
                return CommonUtils.IntToGuid(cf.LCID);
            return Guid.Empty;
        }

        /// <summary>
        /// Stores the id in LCID and sets the Lcid mask bit, so a later SetCharFormat applies the
        /// field. GetHyperlinkId reads back whatever GuidToInt wrote.
        /// </summary>
        public virtual void SetHyperlinkId(ref CHARFORMAT cf, Guid id)
        {
            cf.dwMask |= CharFormatMask.Lcid;
            cf.LCID = CommonUtils.GuidToInt(id);
        }
    }
}
