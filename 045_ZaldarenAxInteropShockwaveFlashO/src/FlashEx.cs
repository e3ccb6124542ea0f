/*
 * Base control for hosting a Flash movie. It logs calls that push data into the player, and it can
 * prepare a movie before loading by rewriting its stage size and embedding fonts from HTML into
 * temporary copies. It also simulates clicks and supports nested suspension of painting. A
 * temporary copy made while loading is remembered in swffile and deleted on dispose; when the
 * original file is loaded as is, swffile is cleared so the caller's file is left in place.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using Zaldaren.IO;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.SwfSource;
using Zaldaren.Diagnostics;
using Zaldaren.Windows.Forms;
using Microsoft.Extensions.Logging;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects
{
    public abstract class FlashEx : AxShockwaveFlashObjects.AxShockwaveFlash
    {
        #region Logging

        /// <summary>
        /// Each override in this region logs the call or assignment at Information level and then
        /// defers to the base control unchanged.
        /// </summary>
        public override void SetVariable(string name, string value)
        {
            Loggers.Flash.LogInformation($"AxShockwaveFlash.SetVariable(name=\"{name}\", value=\"{value}\")");
            base.SetVariable(name, value);
        }

        public override string CallFunction(string request)
        {
            Loggers.Flash.LogInformation($"AxShockwaveFlash.CallFunction(request=\"{request}\")");
            return base.CallFunction(request);
        }

        public override string Movie
        {
            get
            {
                return base.Movie;
            }
            set
            {
                Loggers.Flash.LogInformation($"AxShockwaveFlash.Movie.set(value=\"{value}\")");
                base.Movie = value;
            }
        }

        public override string FlashVars
        {
            get
            {
                return base.FlashVars;
            }
            set
            {
                Loggers.Flash.LogInformation($"AxShockwaveFlash.FlashVars.set(value=\"{value}\")");
                base.FlashVars = value;
            }
        }
        #endregion Logging

        private string swffile = string.Empty;

        /// <summary>
        /// Parent is set before Load, which then assigns Size and Movie.
        /// </summary>
        public FlashEx(Control parent, string swfFile, System.Drawing.Size size, string html)
        {
            Parent = parent;
            Load(swfFile, size, html);
        }

        public FlashEx()
        {
        }

        /// <summary>
        /// Returns true whenever no temp copy replaced the original, which includes the case where
        /// the header could not be read and nothing was loaded.
        /// </summary>
        private bool Load(string swfFilename, System.Drawing.Size size, string html)
        {
            swffile = swfFilename;
            string filename = swffile;

            var info = new SWFInfo(filename);
            if (Flash.GetSWFInfo(ref info))
            {
                if (!size.IsEmpty)
                {
                    // in twips?
                    size.Width *= 20;
                    size.Height *= 20;
                    // On a size mismatch, the header is rewritten into a new temp file, and
                    // filename then points at that copy.
                    if ((info.FrameSize.Width != size.Width) || (info.FrameSize.Height != size.Height))
                    {
                        info.FrameSize = new Rectangle(info.FrameSize.Location, size);

                        var file = new SwfFile(filename);
                        file.Header.FrameSize = info.FrameSize;
                        filename = PathHelper.GetTempFileName(".swf");
                        file.SaveAs(filename);
                    }
                }

                if (!string.IsNullOrEmpty(html))
                {
                    string tmpfullpath = string.Empty;

                    // If font embedding succeeds, the resize temp file, when there is one, is
                    // deleted and the font-embedded copy takes its place. If embedding fails, the
                    // previous file stays in use.
                    if (Flash.EmbedFonts(filename, ref tmpfullpath, html))
                    {
                        if (filename != swffile)
                        {
                            File.Delete(filename);
                        }
                        filename = tmpfullpath;
                    }
                }
                swffile = filename;
                // The control is sized in pixels from the frame size in twips; for example,
                // 11000x8000 twips gives 550x400.
                Size = new Size(info.FrameSize.Width / 20, info.FrameSize.Height / 20);
                Movie = swffile;
            }

            // Clearing swffile when no copy was made keeps Dispose from deleting the caller's
            // file.
            if (swffile == swfFilename)
            {
                swffile = string.Empty;
            }

            return (filename == swfFilename);
        }

        public void PerformClick(Point p)
        {
            PerformClick(p.X, p.Y);
        }

        /// <summary>
        /// Acts only once the window handle exists. Button-down and button-up are sent
        /// synchronously to the control's own window, with the client coordinates packed by
        /// MakeLong. Mouse capture is held for the pair and released even if sending throws.
        /// </summary>
        public void PerformClick(int x, int y)
        {
            if (IsHandleCreated)
            {
                Capture = true;
                try
                {
                    //Flash via it's embedded activeX doesn't relay Mouse Events to it's Flash Content.
                    user32.SendMessage(new HandleRef(this, this.Handle), Messages.LBUTTONDOWN, (IntPtr)0, (IntPtr)gdi32.MakeLong(x, y));
                    user32.SendMessage(new HandleRef(this, this.Handle), Messages.LBUTTONUP, (IntPtr)0, (IntPtr)gdi32.MakeLong(x, y));
                }
                finally
                {
                    Capture = false;
                }
            }
        }

        protected override void WndProc(ref Message m)
        {
            // Help requests are sent on to the parent window and never reach the base handler.
            if (m.Msg == (int)Messages.HELP)
            {
                user32.SendMessage(this.Parent.Handle, m.Msg, m.WParam, m.LParam);
                return;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Nesting depth of Freeze calls. Painting is suspended on the first Freeze and resumed
        /// when the matching Unfreeze brings the count back to zero.
        /// </summary>
        protected int freezecount;

        public virtual void Freeze()
        {
            freezecount++;
            if (freezecount == 1)
                this.SuspendPainting();
        }

        public virtual void Unfreeze()
        {
            freezecount--;
            if (freezecount == 0)
            {
                this.ResumePainting();
                // Only a visible control is invalidated, so it repaints what was skipped while
                // frozen.
                if (Visible)
                    Invalidate();
            }
        }

        public string SwfFile
        {
            get
            {
                return swffile;
            }
        }

        /// <summary>
        /// Deletes the temp copy made by Load before base disposal. For a directly loaded file,
        /// swffile is empty and nothing is deleted.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!string.IsNullOrEmpty(swffile))
            {
                if (File.Exists(swffile))
                {
                    File.Delete(swffile);
                }
                swffile = string.Empty;
            }
            base.Dispose(disposing);
        }
    }
}
