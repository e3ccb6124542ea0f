/*
 * Loads custom fonts and draws text with GDI. The static constructor reads one embedded font into
 * a private font collection and keeps its index, which the lazily built Myriad fonts use. Other
 * font resource names go to the gdi32 wrapper's AddFontResource, and each call is guarded by a
 * flag so it runs once per process. DrawText makes a GDI font for each call and draws word-wrapped
 * text centred vertically in a rectangle. Families and FindFont expose the private collection.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Reflection;
using System.IO;
using Zaldaren.Win32;
namespace Zaldaren.Windows.Forms
{
    public sealed class CustomFonts
    {
        /// <summary>
        /// These cached fonts are built on the first read of their property and the same instance
        /// is returned afterwards.
        /// </summary>
        private static Font myriad9pt = null;
        private static Font myriad7pt = null;

        public static Font Myriad9pt
        {
            get
            {
                if (myriad9pt == null) 
                {
                    // The size is 9 points multiplied by ScaleRatio(96). Families[myriadfontindex]
                    // is safe because the static constructor sets the index before any static
                    // member can be read.
                    myriad9pt = new Font(Families[myriadfontindex], 9.0f * Zaldaren.Drawing.Text.Fonts.ScaleRatio(96), FontStyle.Bold, GraphicsUnit.Point);
                }
                return myriad9pt;
            }
        }

        public static Font Myriad7pt
        {
            get
            {
                if (myriad7pt == null)
                {
                    myriad7pt = new Font(Families[myriadfontindex], 7.0f * Zaldaren.Drawing.Text.Fonts.ScaleRatio(96), FontStyle.Bold, GraphicsUnit.Point);
                }
                return myriad7pt;
            }
        }

        private static bool avenirmediuminstalled = false;

        public static string AvenirMedium
        {
            get
            {
                // On Win7 this returns a fallback family name and skips the resource call, so
                // avenirmediuminstalled stays false there.
                if (OS.Version == WindowsVersion.Win7) return "Arial";
                if (!avenirmediuminstalled)
                {
                    Zaldaren.Runtime.InteropServices.gdi32.AddFontResource("Zaldaren.Windows.Forms.Resources.Fonts.AvenirLTStd-Medium.otf");
                    avenirmediuminstalled = true;
                }
                return "Avenir LT Std 65 Medium";
            }
        }

        /// <summary>
        /// Set once by the static constructor to the value returned by InstallFont.
        /// </summary>
        private static int myriadfontindex = 0;
        private static bool installed = false;

        /// <summary>
        /// Static field initialisers, including pfc, run before this body, so InstallFont has a
        /// collection to add to.
        /// </summary>
        static CustomFonts()
        {
            myriadfontindex = InstallFont("Zaldaren.Windows.Forms.Resources.MyriadPro-Bold.ttf");
        }

        /// <summary>
        /// The installed flag makes repeat calls do nothing. Three resources are added only when
        /// OS.IsWinXPOrAbove; the last one is added on every OS.
        /// </summary>
        public static void InstallFonts()
        {
            if (!installed)
            {
                if (OS.IsWinXPOrAbove)
                {
                    Zaldaren.Runtime.InteropServices.gdi32.AddFontResource("Zaldaren.Windows.Forms.Resources.LT_51104.otf");
                    Zaldaren.Runtime.InteropServices.gdi32.AddFontResource("Zaldaren.Windows.Forms.Resources.UniversLTStd-Ex.otf");
                    Zaldaren.Runtime.InteropServices.gdi32.AddFontResource("Zaldaren.Windows.Forms.Resources.UniversLTStd-BoldEx.otf");
                }
                Zaldaren.Runtime.InteropServices.gdi32.AddFontResource("Zaldaren.Windows.Forms.Resources.LT_51103.ttf");
                installed = true;
            }
        }

        public static void DrawText(Graphics g, string text, Color textcolor, string fontname, float fontsize, Rectangle r, Zaldaren.Runtime.InteropServices.FontWeight fontweight)
        {
            IntPtr hdc = g.GetHdc();
            try
            {

                // A negative height asks GDI for that character height in device pixels. For
                // example, 9 pt at 96 dpi is 9 * 96 / 72 = 12, which gives -12.
                int height = -(int)Math.Round(fontsize * Zaldaren.Runtime.InteropServices.gdi32.GetDeviceCaps(hdc, Zaldaren.Runtime.InteropServices.DeviceCap.LOGPIXELSY) / 72f);
                IntPtr hfont = Zaldaren.Runtime.InteropServices.gdi32.CreateFont(height, 0, 0, 0, fontweight, 0, 0, 0, 0, 0, 0, 0, 0, fontname);
                IntPtr hOldFont = Zaldaren.Runtime.InteropServices.gdi32.SelectObject(hdc, hfont);
                // Background mode 1 is GDI's transparent mode, so the area behind the glyphs is
                // not filled.
                Zaldaren.Runtime.InteropServices.gdi32.SetBkMode(hdc, (int)1);
                Zaldaren.Runtime.InteropServices.RECT drr = Zaldaren.Runtime.InteropServices.RECT.FromRectangle(r);
                Zaldaren.Runtime.InteropServices.gdi32.SetTextColor(hdc, ColorTranslator.ToWin32(textcolor));
                // With DT_CALCRECT, DrawText only measures. It returns the height of the wrapped
                // text and resizes drr to fit, without drawing anything.
                height = Zaldaren.Runtime.InteropServices.gdi32.DrawText(hdc, text, text.Length, ref drr, Zaldaren.Runtime.InteropServices.DrawTextFlags.DT_CALCRECT | Zaldaren.Runtime.InteropServices.DrawTextFlags.DT_WORDBREAK);
                // This centres the text block vertically. For example, a 50-pixel rectangle with
                // 20 pixels of text is shifted down by 15.
                drr.Offset(0, (r.Height - height) / 2);
                height = Zaldaren.Runtime.InteropServices.gdi32.DrawText(hdc, text, text.Length, ref drr, Zaldaren.Runtime.InteropServices.DrawTextFlags.DT_WORDBREAK);

                // The previous font is selected back into the DC before hfont is deleted, because
                // GDI should not delete a font while it is selected into a DC.
                Zaldaren.Runtime.InteropServices.gdi32.SelectObject(hdc, hOldFont);
                Zaldaren.Runtime.InteropServices.gdi32.DeleteObject(hfont);
            }
            finally
            {
                // ReleaseHdc is in finally so the Graphics object can be used again even if a GDI
                // call throws.
                g.ReleaseHdc(hdc);
            }
        }

        /// <summary>
        /// A single collection is shared by every static member. Families indices refer to the
        /// order in which fonts were added.
        /// </summary>
        private static PrivateFontCollection pfc = new PrivateFontCollection();

        public static FontFamily[] Families
        {
            get
            {
                return pfc.Families;
            }
        }

        /// <summary>
        /// Uses an exact, case-sensitive name comparison and returns the first match, or null if no
        /// family matches.
        /// </summary>
        public static FontFamily FindFont(string fontName)
        {
            foreach (FontFamily ff in pfc.Families)
            {
                if (ff.Name.Equals(fontName))
                {
                    return ff;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the named manifest resource from the calling assembly into a byte array. The array
        /// is pinned with fixed while AddMemoryFont receives its pointer. The returned index
        /// assumes the new family is the last one in Families. GetManifestResourceStream returns
        /// null for an unknown name, so a wrong name fails at fontStream.Length.
        /// </summary>
        public unsafe static int InstallFont(string resourcename)
        {
            // Create a byte array and read the fontdata into it
            Assembly myAssembly = Assembly.GetCallingAssembly();
            using (Stream fontStream = myAssembly.GetManifestResourceStream(resourcename))
            {
                byte[] fontdata = new byte[fontStream.Length];
                fontStream.Read(fontdata, 0, (int)fontStream.Length);

                // Assign the font data to the PrivateFontCollection object
                fixed (byte* pFontData = fontdata)
                {
                    pfc.AddMemoryFont((System.IntPtr)pFontData, fontdata.Length);
                }

                //Return the font index (the last in the PrivateFontCollection object)
                return pfc.Families.Length - 1;
            }
        }

        // Keep this class from being instantiated
        private CustomFonts() {}

    }
}
