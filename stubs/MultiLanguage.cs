// Stand-in for the MLang font linking COM service (interop assembly MultiLanguage). Character
// code pages are worked out from the Windows code pages that can encode the character; the code
// pages of a GDI font and font mapping need GDI, which is not here, so a font reports no code
// pages and no font is mapped.
using System;
using System.Text;

namespace MultiLanguage
{
    public interface IMLangFontLink2
    {
        void GetCharCodePages(ushort chSrc, out uint pdwCodePages);
        void GetFontCodePages(IntPtr hDC, IntPtr hFont, out uint pdwCodePages);
        void MapFont(IntPtr hDC, uint dwCodePages, ushort chSrc, out IntPtr pFont);
        void ReleaseFont(IntPtr hFont);
        void ResetFontMapping();
    }

    public class CMultiLanguageClass : IMLangFontLink2
    {
        // Windows code pages and their FS_* code page bits.
        private static readonly int[] CodePages = { 1252, 1250, 1251, 1253, 1254, 1255, 1256, 1257, 1258, 874, 932, 936, 949, 950 };
        private static readonly uint[] CodePageBits = { 0x1, 0x2, 0x4, 0x8, 0x10, 0x20, 0x40, 0x80, 0x100, 0x10000, 0x20000, 0x40000, 0x80000, 0x100000 };

        public void GetCharCodePages(ushort chSrc, out uint pdwCodePages)
        {
            pdwCodePages = 0;
            string s = ((char)chSrc).ToString();
            for (int i = 0; i < CodePages.Length; i++)
            {
                Encoding encoding;
                try
                {
                    encoding = Encoding.GetEncoding(CodePages[i], EncoderFallback.ExceptionFallback, DecoderFallback.ExceptionFallback);
                }
                catch (NotSupportedException)
                {
                    continue;
                }
                catch (ArgumentException)
                {
                    continue;
                }
                try
                {
                    encoding.GetBytes(s);
                    pdwCodePages |= CodePageBits[i];
                }
                catch (EncoderFallbackException)
                {
                }
            }
        }

        public void GetFontCodePages(IntPtr hDC, IntPtr hFont, out uint pdwCodePages)
        {
            pdwCodePages = 0;
        }

        public void MapFont(IntPtr hDC, uint dwCodePages, ushort chSrc, out IntPtr pFont)
        {
            pFont = IntPtr.Zero;
        }

        public void ReleaseFont(IntPtr hFont)
        {
        }

        public void ResetFontMapping()
        {
        }
    }
}
