/*
 * Measures glyphs and finds a GDI font handle that can display a given character. MapFont first
 * learns which font GDI ends up using: it draws the character into an in-memory EMF metafile and
 * replays the records onto a 1x1 bitmap. If that font lacks the character, MapFont tries the face
 * names linked to it in the registry, then DirectWrite system font fallback. FontContainsCharacter
 * checks each candidate, and each rejected handle is deleted, so a non-zero result is a new handle
 * the caller owns. The glyph metric methods only loop over a FontAdvances helper.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Threading;
using Zaldaren.Drawing.Text;
using Zaldaren.IO;
using Zaldaren.Runtime.InteropServices;
using FontStretch = SharpDX.DirectWrite.FontStretch;
using FontStyle = SharpDX.DirectWrite.FontStyle;
using FontWeight = SharpDX.DirectWrite.FontWeight;
using LOGFONT = Zaldaren.Runtime.InteropServices.LOGFONT;
using TextAnalysisSource = SharpDX.DirectWrite.TextAnalysisSource;

namespace Zaldaren.Text
{
    public static class UniscribeHelper
    {
        #region Public Methods

        /// <summary>
        /// Returns one advance per input entry, in input order, each taken from FontAdvances.
        /// glyphIndexes is passed through unchanged, so it decides whether the entries are read as
        /// glyph indexes or as characters. An empty array gives an empty result.
        /// </summary>
        public static float[] GetGlyphAdvances(IntPtr hdc, char[] glyphs, bool glyphIndexes)
        {
            var advances = new float[glyphs.Length];

            for (var i = 0; i < glyphs.Length; i++)
            {
                advances[i] = FontAdvances.GetGlyphAdvance(hdc, glyphs[i], glyphIndexes);
            }

            return advances;
        }

        /// <summary>
        /// Works like GetGlyphAdvances, but copies the A, B and C parts of each FontAdvances result
        /// into the Abc struct at the same position.
        /// </summary>
        public static Abc[] GetGlyphAbcWidths(IntPtr hdc, char[] glyphs, bool glyphIndexes)
        {
            var abcWidths = new Abc[glyphs.Length];

            for (var i = 0; i < glyphs.Length; i++)
            {
                var abcFloat = FontAdvances.GetGlyphAbcWidths(hdc, glyphs[i], glyphIndexes);
                abcWidths[i].A = abcFloat.A;
                abcWidths[i].B = abcFloat.B;
                abcWidths[i].C = abcFloat.C;
            }

            return abcWidths;
        }

        /// <summary>
        /// Converts the character to a one-char string. A lone surrogate char still has length 1,
        /// so it is handled as a single character.
        /// </summary>
        public static IntPtr MapFont(char c, IntPtr hFont)
        {
            return MapFont(c.ToString(CultureInfo.InvariantCulture), hFont);
        }

        /// <summary>
        /// Returns IntPtr.Zero when no font is found. Only the first text element of s is
        /// considered; the rest of the string is ignored.
        /// </summary>
        public static IntPtr MapFont(string s ,IntPtr hFont)
        {
            if (string.IsNullOrEmpty(s))
            {
                return IntPtr.Zero;
            }

            var character = StringInfo.GetNextTextElement(s);

            var isLengthTwo = character.Length == 2 && char.IsSurrogatePair(character, 0);

            // regular case, belongs to single char
            if (character.Length != 1 && !isLengthTwo)
            {
                return IntPtr.Zero;
            }

            // Map using meta file
            var hFontMapped = MapFontUsingMetafile(character, hFont);
            // A zero result means playback found no text record matching the character, so there
            // is no font to check.
            if (hFontMapped == IntPtr.Zero)
            {
                return IntPtr.Zero;
            }

            // check if found the correct character
            if (FontContainsCharacter(character, hFontMapped))
            {
                // This return comes before the try block, so the finally below does not delete the
                // handle and the caller becomes its owner.
                return hFontMapped;
            }

            // From here on hFontMapped only serves as a template. The finally deletes it whatever
            // is returned, while a linked or fallback handle that is returned survives.
            try
            {
                // Try Linked Fonts first
                var linkedFont = FindLinkedFontWithCharacter(character, hFontMapped);
                // FindLinkedFontWithCharacter can return zero, or the last linked font it tried
                // even when that font lacks the character, so the result is checked again here.
                if (FontContainsCharacter(character, linkedFont))
                {
                    return linkedFont;
                }

                // The rejected linked candidate, which may be zero, is deleted before fallback is
                // tried.
                gdi32.DeleteObject(linkedFont);

                // Fallback
                var fallbackFont = FindFallbackFontForCharacter(character, hFontMapped);
                if (FontContainsCharacter(character, fallbackFont))
                {
                    return fallbackFont;
                }

                gdi32.DeleteObject(fallbackFont);

                // Neither a linked font nor a fallback font covers the character.
                return IntPtr.Zero;
            }
            finally
            {
                // Won't need the initial mapping now
                gdi32.DeleteObject(hFontMapped);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Use a metafile based on the input hFont to determine if the
        /// font has been changed and to return the new hFont..
        /// </summary>
        /// <param name="s"> String to render.</param>
        /// <param name="hFont">The primary hFont to create the metafile with.</param>
        /// <returns>Returns IntPtr.Zero if the was a failure, otherwise new hFont.</returns>
        private static IntPtr MapFontUsingMetafile(string s, IntPtr hFont)
        {
            // Stays zero unless the playback callback finds the text record for s.
            IntPtr hFontMapped = IntPtr.Zero;

            // This screen DC serves only as the reference device for the metafile and is released
            // in the outer finally.
            var hDC = user32.GetDC(IntPtr.Zero);
            try
            {
                // Width and height of the square rectangle passed to DrawText, in the recording
                // DC's units.
                const int inch = 1000;

                // The metafile records into native memory rather than a file. EmfOnly keeps the
                // records as plain EMF, which the callback reads as EMREXTTEXTOUTW.
                using (var nMemStream = new NativeMemoryStream())
                using (var metaFile = new System.Drawing.Imaging.Metafile(nMemStream, hDC, System.Drawing.Imaging.EmfType.EmfOnly))
                {
                    using (var graphics = System.Drawing.Graphics.FromImage(metaFile))
                    {
                        IntPtr hdc = graphics.GetHdc();
                        try
                        {
                            var size = new RECT(0, 0, inch, inch);

                            // Selects the caller's font into the recording DC, so the recorded
                            // text is drawn starting from that font.
                            gdi32.SelectObject(hdc, hFont);

                            // calculate bounds of the metafile
                            // ready to be used in the final draw
                            gdi32.DrawText(hdc, s, s.Length, ref size, 0);
                        }
                        finally
                        {
                            // Released in a finally so that the Graphics can still be disposed if
                            // DrawText throws.
                            graphics.ReleaseHdc(hdc);
                        }
                    }

                    // Playback targets a 1x1 32bpp bitmap. Nothing drawn there is used; only the
                    // font state of its DC is read.
                    const int width = 1;
                    const int height = 1;

                    using (var bitmap = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppRgb))
                    {
                        using (var graphics = System.Drawing.Graphics.FromImage(bitmap))
                        {
                            // This raw DC is wrapped by graphicsDummyDc for playback and also read
                            // by Font.FromHdc in the callback.
                            var dummyDc = graphics.GetHdc();
                            try
                            {
                                using (var graphicsDummyDc = System.Drawing.Graphics.FromHdc(dummyDc))
                                {
                                    var pageUnit = System.Drawing.GraphicsUnit.Pixel;
                                    // Bounds are requested in pixels. Any other unit would make
                                    // the translation below wrong, so that case throws
                                    // NotSupportedException.
                                    var bounds = metaFile.GetBounds(ref pageUnit);
                                    if (pageUnit != System.Drawing.GraphicsUnit.Pixel)
                                    {
                                        throw new NotSupportedException();
                                    }

                                    // correct for start point at non-zero
                                    // yet the mapping uses bounds surely?
                                    graphicsDummyDc.TranslateTransform(-bounds.Left, -bounds.Top);

                                    // The callback runs once per record, in order, and returning
                                    // true continues enumeration. Each record is replayed with
                                    // PlayRecord before it is inspected, so Font.FromHdc reads the
                                    // playback DC after the records up to this one have been
                                    // played.
                                    graphicsDummyDc.EnumerateMetafile(metaFile, bounds.Location, (type, flags, size, data, _) =>
                                    {
                                        try
                                        {
                                            // Most types are native EMF records, non emfplus
                                            if (data != IntPtr.Zero)
                                            {
                                                // The record is copied out of native memory because
                                                // PlayRecord takes a managed byte array.
                                                var record = new byte[size];
                                                Marshal.Copy(data, record, 0, size);

                                                // Apply any transform we do
                                                metaFile.PlayRecord(type, flags, size, record);

                                                // catch the font mapping
                                                if (type == System.Drawing.Imaging.EmfPlusRecordType.EmfExtTextOutW)
                                                {
                                                    // Reads the fixed part of the record, then nChars
                                                    // UTF-16 chars starting directly after that
                                                    // structure.
                                                    var textRec = new EMREXTTEXTOUTW();
                                                    Marshal.PtrToStructure(data, textRec);

                                                    var sCompare = new char[textRec.emrtext.nChars];
                                                    Marshal.Copy(data + Marshal.SizeOf(textRec), sCompare, 0, sCompare.Length);

                                                    // ReSharper disable once LocalizableElement
                                                    if (sCompare.AsSpan().SequenceEqual(s.AsSpan()))
                                                    {
                                                        // Only a record whose text equals s exactly counts.
                                                        // If several records match, the last one sets the
                                                        // result.
                                                        using (var font = System.Drawing.Font.FromHdc(dummyDc))
                                                        {
                                                            // If the string was found capture the Font as hFont
                                                            hFontMapped = font.ToHfont();
                                                        }
                                                    }
                                                }
                                            }

                                            // Records that don't match also return true, so
                                            // playback runs through the whole metafile.
                                            return true;
                                        }
                                        catch
                                        {
                                            // A failure inside one record is ignored and
                                            // enumeration goes on; hFontMapped keeps whatever it
                                            // already held.
                                            return true;
                                        }
                                    });
                                }
                            }
                            finally
                            {
                                graphics.ReleaseHdc(dummyDc);
                                dummyDc = IntPtr.Zero;
                            }
                        }
                    }
                }
            }
            finally
            {
                // Pairs with the GetDC call at the top.
                user32.ReleaseDC(IntPtr.Zero, hDC);
            }

            return hFontMapped;
        }

        /// <summary>
        /// Walks the linked face names for the mapped font's face. For each one it creates a font
        /// with an otherwise unchanged LOGFONT and stops at the first font that contains the
        /// character. It returns zero when the LOGFONT can't be read or no links exist. Otherwise
        /// it returns the last created handle, which may still lack the character, so callers must
        /// check it and own it.
        /// </summary>
        private static IntPtr FindLinkedFontWithCharacter(string character, IntPtr hFontMapped)
        {
            if (!LogFrontFromFont(hFontMapped, out var logFont))
            {
                return IntPtr.Zero;
            }

            var hFontLinked = IntPtr.Zero;
            // Each loop reads LOGFONT from the current handle, then replaces the face name.
            foreach (var linkedFontName in GetLinkedFonts(logFont.lfFaceName))
            {
                // The LOGFONT is reread into the same object from the previous candidate, or from
                // the mapped font on the first pass. A failed read stops the loop, and whatever
                // was created last is returned.
                if (gdi32.GetObject(new HandleRef(null, hFontLinked == IntPtr.Zero ? hFontMapped : hFontLinked), logFont) == 0)
                {
                    break;
                }

                logFont.lfFaceName = linkedFontName;

                // Deletes the previous candidate before it is replaced; on the first pass this is
                // IntPtr.Zero.
                gdi32.DeleteObject(hFontLinked);
                hFontLinked = gdi32.CreateFontIndirect(logFont);

                if (FontContainsCharacter(character, hFontLinked))
                {
                    break;
                }
            }

            return hFontLinked;
        }

        /// <summary>
        /// Uses different methodes to check if the unicode range is used 
        /// and the correct glyph, db gindex, is available
        /// </summary>
        /// <param name="character">the character to check for</param>
        /// <param name="hFont">The font to check for the word</param>
        /// <returns>True if this font contains that character else false</returns>
        private static bool FontContainsCharacter(string character, IntPtr hFont)
        {
            // A zero handle, such as one from a failed lookup, counts as not containing the
            // character.
            if (hFont == IntPtr.Zero)
            {
                return false;
            }

            // A single UTF-16 unit is checked against the Unicode ranges the font reports. For
            // example, 'A' (0x41) is contained if some range has Low <= 0x41 <= High.
            if (character.Length == 1)
            {
                var singleChar = character.First();
                return gdi32.GetFontUnicodeRanges(hFont).Any(fontRange => singleChar >= fontRange.Low && singleChar <= fontRange.High);
            }

            // A surrogate pair can't be compared as one char. Instead, a DirectWrite font face is
            // built from a memory DC holding the font, and the glyph for the code point is looked
            // up there.
            var deviceContext = gdi32.CreateCompatibleDC(IntPtr.Zero);
            var oldHFont = gdi32.SelectObject(deviceContext, hFont);
            try
            {
                using (var factory = new SharpDX.DirectWrite.Factory())
                using (var font = factory.GdiInterop.CreateFontFaceFromHdc(deviceContext))
                {
                    var codePoint = GetCodePointForCharacter(character);
                    var glyphs = font.GetGlyphIndices(new[] { codePoint });
                    // A glyph index of 0 means the face has no glyph for that code point.
                    return glyphs.Length == 1 && glyphs[0] != 0;
                }
            }
            finally
            {
                //Cleanup
                gdi32.SelectObject(deviceContext, oldHFont);
                gdi32.DeleteDC(deviceContext);
            }
        }

        /// <summary>
        /// Reads the multi-string registry value named after the face and returns the face names in
        /// order. A missing key or value gives an empty array.
        /// </summary>
        private static string[] GetLinkedFonts(string fontName)
        {
            using (var key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\FontLink\SystemLink"))
            {
                if (key == null)
                {
                    return Array.Empty<string>();
                }

                var values = (string[])key.GetValue(fontName);

                if (values == null)
                {
                    return Array.Empty<string>();
                }

                return values.Select(link =>
                {
                    // Null entries map to null and are filtered out after the Select.
                    if (link == null)
                    {
                        return null;
                    }

                    // For a comma-separated entry the second field is used, so "x.ttf,Face B"
                    // yields "Face B". An entry with no comma is returned whole.
                    var parts = link.Split(',');
                    return parts.Length == 1 ? parts[0] : parts[1];
                }).Where(s => s != null).ToArray();
            }
        }

        /// <summary>
        /// Asks DirectWrite system font fallback for a font that covers the whole character,
        /// matching the primary font's face name, weight and italic flag. It then creates a GDI
        /// font of that family from the primary LOGFONT. Returns IntPtr.Zero on any failure; a
        /// non-zero handle belongs to the caller.
        /// </summary>
        private static IntPtr FindFallbackFontForCharacter(string character, IntPtr hFontPrimary)
        {
            if (!LogFrontFromFont(hFontPrimary, out var logFont))
            {
                return IntPtr.Zero;
            }

            using (var factory = new SharpDX.DirectWrite.Factory())
            using (var factory2 = factory.QueryInterface<SharpDX.DirectWrite.Factory2>())
            using (var fontCollection = factory.GetSystemFontCollection(false))
            using (var fontFallbackAnalysis = new FontFallbackAnalysisSource(character, SharpDX.DirectWrite.ReadingDirection.LeftToRight))
            {
                // Maps from position 0 over the full character length, and textLengthp reports how
                // much of it the returned font covers. Stretch is fixed to Normal because the
                // LOGFONT supplies none, and the scale output is discarded.
                factory2.SystemFontFallback.MapCharacters(
                    fontFallbackAnalysis,
                    0,
                    character.Length,
                    fontCollection,
                    logFont.lfFaceName,
                    (FontWeight)logFont.lfWeight,
                    logFont.lfItalic == 0 ? FontStyle.Normal : FontStyle.Italic,
                    FontStretch.Normal,
                    out var textLengthp,
                    out var fallbackFont,
                    out var _); //current scale not known
                using (fallbackFont)
                {
                    // A partial mapping, such as 1 of the 2 chars of a surrogate pair, is
                    // rejected, and so is a null font.
                    if (textLengthp == character.Length && fallbackFont != null)
                    {
                        using (var fontFamily = fallbackFont.FontFamily)
                        using (var familyNames = fontFamily.FamilyNames)
                        {
                            // Only a family name in the current thread culture's locale is used.
                            // Without one, the method returns zero even though a fallback font was
                            // found.
                            var hasLocalizedFamilyName = familyNames.FindLocaleName(Thread.CurrentThread.CurrentCulture.Name, out var indexP);
                            if (hasLocalizedFamilyName)
                            {
                                // Only the face name changes; size, weight, italic and the other
                                // LOGFONT fields stay as read from the primary font.
                                logFont.lfFaceName = familyNames.GetString(indexP);
                                var fallbackHandle = gdi32.CreateFontIndirect(logFont);
                                if (fallbackHandle != IntPtr.Zero)
                                {
                                    return fallbackHandle;
                                }
                            }
                        }
                    }
                }

                return IntPtr.Zero;
            }
        }

        /// <summary>
        /// Fills a new LOGFONT from the GDI font handle and returns false when GetObject reports
        /// zero.
        /// </summary>
        private static bool LogFrontFromFont(IntPtr hFont, out LOGFONT logFont)
        {
            logFont = new LOGFONT();
            var result = gdi32.GetObject(new HandleRef(null, hFont), logFont);
            return result != 0;
        }

        /// <summary>
        /// Takes as input a string assumed to be a single character string
        /// as defines in it and returns the character code point as int.
        /// </summary>
        /// <param name="character">Single character, potentially length 2 despite name.</param>
        /// <returns>The code point, or -1 if the string is not one or two chars long.</returns>
        private static int GetCodePointForCharacter(string character)
        {
            if (character.Length != 1 && character.Length != 2)
            {
                return -1;
            }

            if (char.IsSurrogatePair(character, 0))
            {
                return char.ConvertToUtf32(character, 0);
            }

            return character[0];
        }

        #endregion

        #region Nested Types
        /// <summary>
        /// Minimal text source that hands the single character to DirectWrite fallback mapping. It
        /// reports no locale and no number substitution at any position.
        /// </summary>
        private sealed class FontFallbackAnalysisSource : TextAnalysisSource
        {
            #region Fields

            private readonly string text;

            #endregion

            #region Constructors

            public FontFallbackAnalysisSource(string text, SharpDX.DirectWrite.ReadingDirection readingDirection)
            {
                this.text = text;
                ReadingDirection = readingDirection;
            }

            #endregion

            #region Public Properties
            public SharpDX.DirectWrite.ReadingDirection ReadingDirection { get; }
            public IDisposable Shadow { get; set; }
            #endregion

            #region Public Methods
            /// <summary>
            /// Nothing to release; the source holds only a string.
            /// </summary>
            public void Dispose()
            {
            }

            /// <summary>
            /// Returns the text from textPosition onward. At the end of the text this is an empty
            /// string, and past the end it is null.
            /// </summary>
            public string GetTextAtPosition(int textPosition)
            {
                return textPosition <= text.Length ? text.Substring(textPosition) : null;
            }

            public string GetTextBeforePosition(int textPosition)
            {
                // Returns the text before the position, or null at position 0 or past the end.
                return textPosition <= 0 || textPosition > text.Length ? null : text.Substring(0, textPosition);
            }

            public string GetLocaleName(int textPosition, out int textLength)
            {
                // Reports a null locale over the remaining length; for example, position 0 of a
                // two-char text gives length 2.
                textLength = this.text.Length - textPosition;
                return null;
            }

            public SharpDX.DirectWrite.NumberSubstitution GetNumberSubstitution(int textPosition, out int textLength)
            {
                textLength = this.text.Length - textPosition;
                return null;
            }
            #endregion
        }
        #endregion
    }
}
