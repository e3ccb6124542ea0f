/*
 * Holds header facts about one SWF file, filled in through Flash.GetSWFInfo, and renders
 * thumbnails of the movie through a hidden Flash control. FrameSize is kept in twips, so pixel
 * sizes come from dividing by 20. A transparent thumbnail is made by capturing the movie over two
 * different solid backgrounds and letting RestoreAlpha derive the alpha from the pair.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.IO;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.Tags;
using Zaldaren.SwfSource.Tags.Actions;
using Zaldaren.SwfGen;

namespace Zaldaren.AxInterop.ShockwaveFlashObjects
{
    public sealed class SWFInfo
    {
        private string filename = string.Empty;
        public string Filename
        {
            get
            {
                return filename;
            }
            set
            {
                filename = value;
            }
        }

        public bool Compressed { get; set; }

        public byte Version { get; set; }

        private ushort framecount;
        public ushort FrameCount
        {
            get
            {
                return framecount;
            }
            set
            {
                framecount = value;
            }
        }

        public float FrameRate { get; set; }

        private Rectangle framesize = Rectangle.Empty;
        public Rectangle FrameSize
        {
            get
            {
                return framesize;
            }
            set
            {
                framesize = value;
            }
        }

        /// <summary>
        /// Size part of FrameSize; setting it keeps the rectangle's origin.
        /// </summary>
        public Size MovieSize
        {
            get
            {
                return framesize.Size;
            }
            set
            {
                framesize.Size = value;
            }
        }

        public uint FileLength { get; set; }

        public bool ReferencesRoot { get; set; }

        public bool HasActions { get; set; }

        public bool AS3 { get; set; }

        public bool HeaderOnly { get; set; }

        public static Bitmap GetThumbnail(AxShockwaveFlashObjects.AxShockwaveFlash flash)
        {
            return GetThumbnail(flash, Color.Transparent);
        }

        public static Bitmap GetThumbnail(AxShockwaveFlashObjects.AxShockwaveFlash flash, Color backgroundColor)
        {
            if (flash == null)
            {
                throw new ArgumentNullException("flash");
            }

            Bitmap bmp = null;
            // A non-transparent background colour is set on the control and captured in a single
            // pass.
            if (backgroundColor != Color.Transparent)
            {
                flash.BackgroundColor = backgroundColor.ToRgb();
                bmp = Flash.Capture(flash);
            }
            else
            {
                // The capture stored in bmpWhite is taken over black, and the one in bmpBlack over
                // white. If either capture is null, as it is for a zero-size control, the method
                // returns null.
                flash.BackgroundColor = System.Drawing.Color.Black.ToRgb();
                using (var bmpWhite = Flash.Capture(flash, PixelFormat.Format32bppRgb))
                {
                    if (bmpWhite != null)
                    {
                        flash.BackgroundColor = System.Drawing.Color.White.ToRgb();
                        using (var bmpBlack = Flash.Capture(flash, PixelFormat.Format32bppRgb))
                        {
                            if (bmpBlack != null)
                            {
                                bmp = bmpBlack.RestoreAlpha(bmpWhite);
                            }
                        }
                    }
                }
            }
            return bmp;
        }

        public Bitmap GetThumbnail(int frame = 0)
        {
            return GetThumbnail(true, frame);
        }

        /// <summary>
        /// Returns null when no valid player is installed or the file is missing. MovieSize must
        /// already hold the size in twips, as after GetSWFInfo; otherwise the control gets zero
        /// size and the capture gives null.
        /// </summary>
        public Bitmap GetThumbnail(bool getFrameCount, int frame = 0)
        {
            if (Flash.IsInstalledAndValid == false)
            {
                return null;
            }

            Bitmap bmp = null;
            if (File.Exists(Filename))
            {
                using (ShockwaveFlash flash = new ShockwaveFlash(true))
                {
                    flash.Size = new Size(this.MovieSize.Width / 20, this.MovieSize.Height / 20);
                    flash.Movie = this.Filename;
                    flash.GotoFrame(frame);
                    if (getFrameCount)
                    {
                        try
                        {
                            // If the movie exposes rdinfoFrameCount, its value replaces
                            // FrameCount. An unset or non-numeric value leaves FrameCount as it
                            // was.
                            string v = flash.GetVariable("rdinfoFrameCount");
                            if (!string.IsNullOrEmpty(v))
                            {
                                this.framecount = ushort.Parse(v, System.Globalization.NumberFormatInfo.InvariantInfo);
                            }
                        }
                        catch
                        {
                        }
                    }
                    bmp = GetThumbnail(flash);
                }
            }
            return bmp;
        }

        /// <summary>
        /// Stores only the name and flag; the header fields keep their defaults until GetSWFInfo is
        /// called.
        /// </summary>
        public SWFInfo(string fileName, bool headerOnly = true)
        {
            this.HeaderOnly = headerOnly;
            this.filename = fileName;
        }
    }
}
