using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HarfBuzzSharp;
using Xunit;
using Zaldaren.Drawing.DirectWrite;
using Zaldaren.Player.Fonts;
using Zaldaren.Player.Fonts.HarfBuzz;

namespace Zaldaren.Tests.PlayerFonts
{
    // The WOFF writer asks the product's feature service, which the product container activates.
    [Collection(Zaldaren.Tests.Foundation.ProductContainerCollection.Name)]
    public class FontSubsetTests
    {
        // Debian's fonts-dejavu-core.
        private const string DejaVuSans = "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf";

        private static uint GlyphOf(byte[] fontBytes, char c)
        {
            using var blob = Blob.FromStream(new MemoryStream(fontBytes));
            using var face = new Face(blob, 0);
            using var font = new HarfBuzzSharp.Font(face);
            return font.TryGetGlyph(c, out var glyph) ? glyph : 0;
        }

        // Mono has no WPF: binding a call to GetFontBytes by name would load the PresentationCore
        // type of its GlyphTypeface overload, so the test enters where both overloads meet.
        private delegate ReadOnlySpan<byte> SubsetFromMemory(ReadOnlyMemory<byte> fontBytes, DirectWriteFontData fontData,
            IReadOnlyList<ushort> glyphsToKeep, IReadOnlyDictionary<ushort, ushort> codepointToGlyphIndexMap, bool rearrangeCmapTable);

        private static readonly SubsetFromMemory Subset = (SubsetFromMemory)Delegate.CreateDelegate(typeof(SubsetFromMemory),
            typeof(HarfBuzzSubset).GetMethod("SubsetFontFromMemory", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static));

        private static ushort BigEndianUShort(byte[] bytes, int offset) => (ushort)((bytes[offset] << 8) | bytes[offset + 1]);

        [Fact]
        public void FontIsSubsetToTheGlyphsOfAStringWithItsCmapRewrittenAndWrappedAsWoff()
        {
            var original = File.ReadAllBytes(DejaVuSans);
            var map = "Hi!".ToDictionary(c => (ushort)c, c => (ushort)GlyphOf(original, c));
            var glyphs = map.Values.Distinct().OrderBy(g => g).ToList();

            // The product container moves the working directory to the (shadow-copied) test
            // assembly; the native library is mapped relative to the output folder.
            var workingDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            byte[] subset;
            try
            {
                subset = Subset(original, new DirectWriteFontData { FaceIndex = 0 }, glyphs, map, true).ToArray();
            }
            finally
            {
                Environment.CurrentDirectory = workingDirectory;
            }
            var woff = WoffGenerator.ConvertSubfontToWoff(subset);

            Assert.InRange(subset.Length, 1, original.Length / 10);
            Assert.True(new FontReader("DejaVu Sans", subset).HasUnicodeCmap());
            Assert.NotEqual(0u, GlyphOf(subset, 'H'));
            Assert.NotEqual(0u, GlyphOf(subset, '!'));
            Assert.Equal(0u, GlyphOf(subset, 'x'));

            // WOFF header: signature, the flavour and table count of the font it wraps, and its total size.
            Assert.Equal("wOFF", System.Text.Encoding.ASCII.GetString(woff, 0, 4));
            Assert.Equal(subset.Take(4), woff.Skip(4).Take(4));
            Assert.Equal(BigEndianUShort(subset, 4), BigEndianUShort(woff, 12));
            Assert.Equal(woff.Length, (woff[8] << 24) | (woff[9] << 16) | (woff[10] << 8) | woff[11]);
        }

        [Fact]
        public void RewrittenSubsetHasASortedDirectoryAndAValidWholeFontChecksum()
        {
            var original = File.ReadAllBytes(DejaVuSans);
            var map = "Hi!".ToDictionary(c => (ushort)c, c => (ushort)GlyphOf(original, c));
            var glyphs = map.Values.Distinct().OrderBy(g => g).ToList();

            var workingDirectory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            byte[] subset;
            try
            {
                subset = Subset(original, new DirectWriteFontData { FaceIndex = 0 }, glyphs, map, true).ToArray();
            }
            finally
            {
                Environment.CurrentDirectory = workingDirectory;
            }

            // Table directory tags ascend, as the header's searchRange fields advertise.
            var tags = Enumerable.Range(0, BigEndianUShort(subset, 4))
                .Select(i => System.Text.Encoding.ASCII.GetString(subset, 12 + i * 16, 4)).ToList();
            Assert.Equal(tags.OrderBy(t => t, StringComparer.Ordinal), tags);

            // checkSumAdjustment makes the big-endian sum of the whole font 0xB1B0AFBA.
            uint sum = 0;
            for (var i = 0; i < subset.Length; i += 4)
                sum = unchecked(sum + (uint)((subset[i] << 24) | (i + 1 < subset.Length ? subset[i + 1] << 16 : 0)
                    | (i + 2 < subset.Length ? subset[i + 2] << 8 : 0) | (i + 3 < subset.Length ? subset[i + 3] : 0)));
            Assert.Equal(0xB1B0AFBAu, sum);
        }
    }
}
