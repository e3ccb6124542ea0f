/*
 * Caches fonts by family, size and style. Each key holds the created GdiFont, a font handle
 * created on demand, and an optional layout font object. GetFont creates and stores the GdiFont on
 * first use, and GetHFont calls GetFont and adds the handle. CacheLayoutFont attaches a layout
 * object and creates the GdiFont if the key is new. Dispose releases all three parts of every
 * entry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Text.Xml;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Text
{
    public class DefaultFontCache : IFontCache
    {
        private IFontFactory inner;
        /// <summary>
        /// Tuples are immutable, so every update replaces the whole entry. Item2 stays IntPtr.Zero
        /// until a handle is created, and Item3 stays null until a layout font is cached.
        /// </summary>
        private Dictionary<Tuple<string, float, FontStyle>, Tuple<GdiFont, IntPtr, IDisposable>> cachedFonts;

        protected DefaultFontCache(IFontFactory inner)
        {
            this.inner = inner;
            this.cachedFonts = new Dictionary<Tuple<string, float, FontStyle>, Tuple<GdiFont, IntPtr, IDisposable>>();
        }

        public static readonly IFontCache Instance = new DefaultFontCache(DefaultFontFactory.Instance);

        public virtual GdiFont GetFont(string familyName, float emSize, FontStyle style)
        {
            var key = new Tuple<string, float, FontStyle>(familyName, emSize, style);
            Tuple<GdiFont, IntPtr, IDisposable> gdiFontSet;
            // Keys compare by value, so the same family, size and style reuse one font; family
            // names are compared case-sensitively, exactly as given.
            if (!this.cachedFonts.TryGetValue(key, out gdiFontSet))
            {
                gdiFontSet = new Tuple<GdiFont, IntPtr, IDisposable>
                (
                    this.inner.Create(familyName, emSize, style),
                    IntPtr.Zero,
                    null
                );
                this.cachedFonts[key] = gdiFontSet;
            }
            return gdiFontSet.Item1;
        }

        public virtual IntPtr GetHFont(string familyName, float emSize, FontStyle style)
        {
            var key = new Tuple<string, float, FontStyle>(familyName, emSize, style);
            Tuple<GdiFont, IntPtr, IDisposable> gdiFontSet;
            // A missing entry and an entry without a handle both lead to creating the handle here.
            if (!this.cachedFonts.TryGetValue(key, out gdiFontSet) || gdiFontSet.Item2 == IntPtr.Zero)
            {
                // GetFont makes sure the entry exists, so the indexer read below finds it; the
                // entry is then replaced with the same font and layout object plus the new handle.
                var gf = this.GetFont(familyName, emSize, style);
                var hFont = gf.CreateFont();

                gdiFontSet = this.cachedFonts[key];
                gdiFontSet = new Tuple<GdiFont, IntPtr, IDisposable>
                (
                    gdiFontSet.Item1,
                    hFont,
                    gdiFontSet.Item3
                );
                this.cachedFonts[key] = gdiFontSet;
            }
            return gdiFontSet.Item2;
        }

        /// <summary>
        /// Only reads: returns null for a key never cached, without creating anything.
        /// </summary>
        public virtual object GetLayoutFont(string familyName, float emSize, FontStyle style)
        {
            var key = new Tuple<string, float, FontStyle>(familyName, emSize, style);
            Tuple<GdiFont, IntPtr, IDisposable> gdiFontSet;
            return this.cachedFonts.TryGetValue(key, out gdiFontSet) ? gdiFontSet.Item3 : null;
        }

        /// <summary>
        /// A new key also gets its GdiFont created here, with no handle, so later GetFont and
        /// GetHFont calls reuse it.
        /// </summary>
        public virtual void CacheLayoutFont(string familyName, float emSize, FontStyle style, IDisposable layoutFont)
        {
            var key = new Tuple<string, float, FontStyle>(familyName, emSize, style);
            Tuple<GdiFont, IntPtr, IDisposable> gdiFontSet;
            if (!this.cachedFonts.TryGetValue(key, out gdiFontSet))
            {
                this.cachedFonts[key] = new Tuple<GdiFont, IntPtr, IDisposable>
                (
                    this.inner.Create(familyName, emSize, style),
                    IntPtr.Zero,
                    layoutFont
                );
            }
            else
            {
                this.cachedFonts[key] = new Tuple<GdiFont, IntPtr, IDisposable>
                (
                    gdiFontSet.Item1,
                    gdiFontSet.Item2,
                    layoutFont
                );
            }
        }

        /// <summary>
        /// Returns the name unchanged; being virtual, subclasses can map placeholder names instead.
        /// </summary>
        public virtual string FamilyNameFromPlaceholder(string fontFamily)
        {
            return fontFamily;
        }

        /// <summary>
        /// The handle is freed with gdi32.DeleteObject only when one was created, and the layout
        /// object may be null.
        /// </summary>
        public void Dispose()
        {
            foreach (var set in this.cachedFonts.Values)
            {
                set.Item1.Dispose();
                if (set.Item2 != IntPtr.Zero)
                    gdi32.DeleteObject(set.Item2);
                set.Item3?.Dispose();
            }
        }
    }
}
