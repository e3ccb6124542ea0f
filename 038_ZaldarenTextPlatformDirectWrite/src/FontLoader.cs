/*
 * Finds a DirectWrite font for a GDI font, and finds substitute fonts for text that an original
 * font cannot draw. FindFont tries GDI interop first, then a private collection. If both fail, it
 * writes the GDI font's file bytes into a per-user fonts directory and rebuilds that collection,
 * which DirectWrite enumerates back through CreateEnumeratorFromKey. Substitutes come from MLang
 * font linking or Uniscribe, and are cached by key with one reference held per entry. The
 * collection and its id are shared state guarded by collectionLock, and each thread gets its own
 * MLang COM object.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics.CodeAnalysis;
using Zaldaren.Drawing;
using Zaldaren.Drawing.DirectWrite;
using Zaldaren.Drawing.Text;
using static Zaldaren.Instances;
using Zaldaren.IO;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Text.MultiLanguage;
using Microsoft.Win32;
using SharpDX;
using SharpDX.DirectWrite;
using SharpDX.Mathematics.Interop;
using Font = SharpDX.DirectWrite.Font;
using FontStyle = SharpDX.DirectWrite.FontStyle;
using FontWeight = SharpDX.DirectWrite.FontWeight;

namespace Zaldaren.Text.Platform.DirectWrite
{
	/// <summary>
	/// Acts as the loader for the private collection, because CreateFontCollection passes this
	/// instance to the FontCollection constructor.
	/// </summary>
	internal sealed class FontLoader : FontCollectionLoader, ICallbackable, IDisposable
	{
		private const string ZaldarenDirectoryName = "Zaldaren";
		private const string FontsDirectoryName = "Fonts";
		/// <summary>
		/// HRESULT success codes returned by the MLang calls; S_FALSE also serves in
		/// CreateMappedFont to force the Uniscribe path.
		/// </summary>
		private static readonly int S_OK = 0;
		private static readonly int S_FALSE = 1;
		private bool disposed;

		/// <summary>
		/// Zero until the first collection is built, then incremented on each rebuild and written
		/// as the 4-byte collection key, so every rebuild hands DirectWrite a new key.
		/// </summary>
		private int collectionId;

		private readonly Factory factory;
		private FontCollection fontCollection;
		private readonly object collectionLock = new object();
		/// <summary>
		/// Each non-null cached font holds one reference, taken when it was added and released in
		/// Dispose.
		/// </summary>
		private readonly ConcurrentDictionary<MappedFontKey, LayoutFont> mapped;
		/// <summary>
		/// One MLang object per calling thread, created lazily and released in Dispose.
		/// </summary>
		private readonly ConcurrentDictionary<Thread, object> multiLanguageDictionary;

		private static string FontsDirectory => Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), ZaldarenDirectoryName, FontsDirectoryName);
		public IDisposable Shadow { get; set; }

		private MultiLanguage.IMLangFontLink2 FontLink2 => (MultiLanguage.IMLangFontLink2) MultiLanguage;
		private IMLangCodePages CodePages => (IMLangCodePages) MultiLanguage;

		/// <summary>
		/// A thread always gets back the object it created first; entries are never removed before
		/// Dispose.
		/// </summary>
		private object MultiLanguage
		{
			get
			{
				if (multiLanguageDictionary.TryGetValue(Thread.CurrentThread, out var mMultiLanguage))
					return mMultiLanguage;
				mMultiLanguage = new MultiLanguage.CMultiLanguage();
				multiLanguageDictionary[Thread.CurrentThread] = mMultiLanguage;
				return mMultiLanguage;
			}
		}

		public FontLoader(Factory factory)
		{
			this.factory = factory;

			mapped = new ConcurrentDictionary<MappedFontKey, LayoutFont>();
			multiLanguageDictionary = new ConcurrentDictionary<Thread, object>();
		}

		/// <summary>
		/// Releases the collection, the cache references and the COM objects; a second call returns
		/// at once.
		/// </summary>
		public void Dispose()
		{
			if (disposed)
				return;

			fontCollection?.Dispose();

			foreach (var kvp in mapped)
			{
				kvp.Value?.AdjustReferenceCount(-1);
			}

			mapped.Clear();

			foreach (var kvp in multiLanguageDictionary)
			{
				Marshal.ReleaseComObject(kvp.Value);
			}

			multiLanguageDictionary.Clear();

			disposed = true;
		}

		/// <summary>
		/// Tries four sources in turn: GDI interop (possibly coerced), the private collection, a
		/// freshly saved copy of the GDI font's file, and finally a system-wide match by full name
		/// with no collection.
		/// </summary>
		public SharpDX.DirectWrite.Font FindFont(GdiFont gdiFont)
		{
			EnsureInitialCollection();

			using (var gdiInterop = factory.GdiInterop)
			{
				var matchingFont = gdiInterop.SafeFromLogFont(gdiFont);
				if (matchingFont != null)
				{
					// Fonts may be coerced if the GDI font doesn't match the DirectWrite font.
					// This is necessary mainly because of mismatched italic & bold styles.
					matchingFont = CoerceFont(gdiInterop, gdiFont, matchingFont);
				}
				if (matchingFont != null)
					return matchingFont;

				matchingFont = FindMatchingFont(gdiFont);
				if (matchingFont != null)
					return matchingFont;

				// When the font's data cannot be read, nothing is written and the system-wide
				// match is the last resort.
				if (!SaveGdiFont(gdiFont))
					return Zaldaren.Drawing.DirectWrite.DirectWrite.GetMatchingFont(gdiFont.FullName, gdiFont.Style, null);

				// also save the other available styles from this font family,
				// so DWrite has a better chance at finding a match
				SaveGdiFontCommonStyles(gdiFont);

				matchingFont = FindMatchingFont(gdiFont);
				if (matchingFont != null)
					return matchingFont;

				return Zaldaren.Drawing.DirectWrite.DirectWrite.GetMatchingFont(gdiFont.FullName, gdiFont.Style, null);
			}
		}

		/// <summary>
		/// DirectWrite calls this while a FontCollection is being built. The enumerator always
		/// lists the whole fonts directory, so each rebuild includes every file saved so far.
		/// </summary>
		public FontFileEnumerator CreateEnumeratorFromKey(Factory factoryParam, DataPointer collectionKey)
		{
			using (var data = new DataBuffer(collectionKey))
			{
				var version = data.Get<int>(0);

				return new DirectoryFontFileEnumerator(factoryParam, FontsDirectory);
			}
		}

		/// <summary>
		/// Searches the system collection before the private one, and moves on when a collection
		/// throws. Returns null if neither knows the face. The lock keeps fontCollection from being
		/// disposed or replaced during the search.
		/// </summary>
		public Font GetFontFromFontFace(FontFace fontFace)
		{
			using (var sysFonts = factory.GetSystemFontCollection(false))
			lock (collectionLock)
			{
				foreach (var collection in new[] { sysFonts, fontCollection })
				{
					if (collection == null)
						continue;
					try
					{
						return collection.GetFontFromFontFace(fontFace);
					}
					catch
					{
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Builds a GDI font from the layout font and selects it on the screen DC. The DC and the
		/// handle are released even when mapping fails or returns null.
		/// </summary>
		public LayoutFont CreateMappedFont(string text, LayoutFont origFont)
		{
			var origLogFont = ToLogFont(origFont);
			var hdc = user32.GetDC(IntPtr.Zero);
			var hOrigFont = gdi32.CreateFontIndirect(origLogFont);
			try
			{
				return CreateMappedFont(text, hdc, origFont, origLogFont, hOrigFont);
			}
			finally
			{
				user32.ReleaseDC(IntPtr.Zero, hdc);
				gdi32.DeleteObject(hOrigFont);
			}
		}

		/// <summary>
		/// Builds a new face over the same files and face index with the requested simulations. The
		/// file objects are disposed once the new face exists, and the caller owns the returned
		/// face.
		/// </summary>
		public FontFace CreateFontFace(Font font, FontSimulations simulations)
		{
			using (var fontFace = new FontFace(font))
			{
				var files = fontFace.GetFiles();
				var newFontFace = new FontFace(factory, fontFace.FaceType, files, fontFace.Index, simulations);

				foreach (var file in files)
				{
					file.Dispose();
				}

				return newFontFace;
			}
		}

		/// <summary>
		/// Without fallback this returns the GDI name, except for a bold-simulated italic whose
		/// name plus Win32 subfamily is an installed font; for example, "X" with subfamily "Bold
		/// Italic" becomes "X Bold Italic". With fallback it returns the matched font's en-US
		/// family name.
		/// </summary>
		public string CalculateActualFontFamilyName(GlyphRun glyphRun, Font matchedFont, string gdiFontName)
		{
			if (!glyphRun.UsingFallbackFont)
			{
				if (matchedFont.Style == FontStyle.Italic && matchedFont.Weight == FontWeight.Bold && matchedFont.Simulations == FontSimulations.Bold)
				{
					var styleString = Zaldaren.Drawing.DirectWrite.DirectWrite.GetInformationalString(matchedFont, "en-US", InformationalStringId.Win32SubFamilyNames);
					var possibleFullName = gdiFontName + " " + styleString;
					if (Fonts.IsInstalled(possibleFullName))
						return possibleFullName;
				}
				return gdiFontName;
			}

			// when falling back, get the name of the actual font that will be used
			using (var family = matchedFont.FontFamily)
			using (var names = family.FamilyNames)
			{
				return Zaldaren.Drawing.DirectWrite.DirectWrite.GetStringForLocale(names, "en-US");
			}
		}

		private LOGFONT ToLogFont(LayoutFont layoutFont)
		{
			var font = GetFontFromFontFace(layoutFont.FontFace);

			var logFont = new LOGFONT();
			using (var gdiInterop = factory.GdiInterop)
			{
				gdiInterop.ToLogFont(font, logFont);
				font?.Dispose();

				// A negative lfHeight makes GDI match character height rather than cell height.
				logFont.lfHeight = -(int) DeviceIndependentUnit.Convert((double) layoutFont.FontSize).FromPoints().ToPixels();
				// Italic and oblique both set lfItalic.
				logFont.lfItalic = (byte) (layoutFont.FontStyle != FontStyle.Normal ? 1 : 0);
				// GDI is only given 400 or 700, so every weight above Regular
				// becomes bold.
				logFont.lfWeight = layoutFont.FontWeight <= FontWeight.Regular ? 400 : 700;
				// Underline and strikeout are cleared, so font mapping depends only on face, size,
				// weight and italic.
				logFont.lfStrikeOut = 0;
				logFont.lfUnderline = 0;
			}

			return logFont;
		}

		/// <summary>
		/// Only the first text element of text is mapped. Any MLang call that does not return S_OK
		/// ends with null.
		/// </summary>
		private LayoutFont CreateMappedFont(string text, IntPtr hdc, LayoutFont origFont, LOGFONT origLogFont, IntPtr hFontOriginal)
		{
			LOGFONT mappedFont;

			var textElement = StringInfo.GetNextTextElement(text);
			int numChars;
			var actualCodePages = 0u;
			var isSurrogatePair = char.IsSurrogatePair(textElement, 0);
			IntPtr hMappedFont = IntPtr.Zero;
			if (!isSurrogatePair)
			{
				if (GetFontCodePages(hdc, hFontOriginal, out var dwFontCodePages) != S_OK)
					return null;
				if (GetStrCodePages(textElement, dwFontCodePages, out actualCodePages, out numChars) != S_OK)
					return null;
				if ((dwFontCodePages & actualCodePages) != 0 && numChars < textElement.Length)
					return null;
			}
			var hFontOld = gdi32.SelectObject(hdc, hFontOriginal);
			try
			{
				// Surrogate pairs skip MLang and go straight to Uniscribe; a failed MLang mapping
				// also falls back to Uniscribe, and a zero handle there gives null.
				if ((isSurrogatePair ? S_FALSE : MapFont(hdc, actualCodePages, textElement.First(), out hMappedFont)) != S_OK)
				{
					hMappedFont = UniscribeHelper.MapFont(textElement, hFontOriginal);
					if (hMappedFont == IntPtr.Zero)
						return null;
				}
				mappedFont = new LOGFONT();
				// Only the face name and charset of the mapped font are used afterwards. The
				// handle goes back through ReleaseFont even if GetObject fails.
				try
				{
					if (gdi32.GetObject(new HandleRef(null, hMappedFont), mappedFont) == 0)
						return null;
				}
				finally
				{
					ReleaseFont(hMappedFont);
				}

				// Text elements that map to the same face, charset, size, weight and simulations
				// share one cached substitute.
				var key = new MappedFontKey(mappedFont.lfFaceName, mappedFont.lfCharSet,
					origFont.FontSize, origFont.FontWeight,
					((FontFace) origFont.FontFace).Simulations);

				// The factory can run more than once when threads race, and a losing result gives
				// back the reference it took.
				LayoutFont created = null;
				// A null substitute is cached too, so later lookups with that key return null
				// without another search.
				var result = mapped.GetOrAdd(key, _ =>
				{
					var layoutFont = CreateSubstitute(origFont, origLogFont, mappedFont.lfFaceName, mappedFont.lfCharSet, out var intendedName);
					layoutFont?.AdjustReferenceCount(1);
					created = layoutFont;
					return layoutFont;
				});
				if (created != null && !ReferenceEquals(created, result))
					created.AdjustReferenceCount(-1);
				return result;
			}
			finally
			{
				// Restores the font that was selected on the shared DC before this call.
				gdi32.SelectObject(hdc, hFontOld);
			}
		}

		/// <summary>
		/// Runs the full public FindFont chain, which may save font files, then disposes the
		/// temporary GdiFont.
		/// </summary>
		private Font FindFont(LOGFONT logFont)
		{
			using (var gdiFont = GdiFont.FromLogFont(logFont))
				return FindFont(gdiFont);
		}

		/// <summary>
		/// The CompareExchange with 0 and 0 is an atomic read. Two threads that both read zero each
		/// build a collection in turn under the lock, and the later one replaces the earlier.
		/// </summary>
		private void EnsureInitialCollection()
		{
			if (Interlocked.CompareExchange(ref collectionId, 0, 0) > 0)
				return;

			DirectoryUtils.TryCreateDirectory(FontsDirectory);
			CreateFontCollection();
		}

		/// <summary>
		/// GetFontData with table 0 and a null buffer returns the size of the whole font file, and
		/// the second call fills the buffer. The bytes go to a file named "Font" in a new unique
		/// subdirectory, and the collection is rebuilt so DirectWrite can see them. Any exception
		/// is reported and gives false; the DC's previous font and the DC are restored in finally.
		/// </summary>
		private bool SaveGdiFont(GdiFont gdiFont)
		{
			var hScreenDC = user32.GetDC(IntPtr.Zero);

			var hOldFont = gdi32.SelectObject(hScreenDC, gdiFont.Handle);
			try
			{
				const uint GDI_ERROR = 0xFFFFFFFF;
				var fontSize = gdi32.GetFontData(hScreenDC, 0, 0, null, 0);
				if (fontSize == 0 || fontSize == GDI_ERROR)
					return false;

				var fontBuffer = new byte[fontSize];
				gdi32.GetFontData(hScreenDC, 0, 0, fontBuffer, fontSize);

				var directoryName = FileHelper.GetUniqueFileName(Path.Combine(FontsDirectory, "Font"));
				System.IO.Directory.CreateDirectory(directoryName);
				using (var fs = File.Create(Path.Combine(directoryName, "Font")))
				{
					fs.Write(fontBuffer, 0, (int) fontSize);
					fs.Close();
				}

				CreateFontCollection();

				return true;
			}
			catch (Exception e)
			{
				ErrorReporter.SendSilentlyAsync(e).Forget();
				return false;
			}
			finally
			{
				gdi32.SelectObject(hScreenDC, hOldFont);
				user32.ReleaseDC(IntPtr.Zero, hScreenDC);
			}
		}

		/// <summary>
		/// Acts only for family names listed in Fonts.Definitions.FontStyles. Each distinct style
		/// is saved once, the style already saved is skipped, and a style is marked as done even
		/// when saving it fails.
		/// </summary>
		private void SaveGdiFontCommonStyles(GdiFont savedGdiFont)
		{
			if (!Fonts.Definitions.FontStyles.ContainsKey(savedGdiFont.Name))
				return;

			var alreadySaved = new List<string> { FontStyleKey(savedGdiFont) };

			foreach (var style in Fonts.Definitions.FontStyles[savedGdiFont.Name])
			{
				var key = FontStyleKey(style);
				if (alreadySaved.Contains(key))
					continue;
				SaveGdiFont(style);
				alreadySaved.Add(key);
			}
		}

		/// <summary>
		/// Sorting makes the key independent of order: "Italic" and "Bold" both give "BoldItalic".
		/// </summary>
		private static string FontStyleKey(GdiFont font) => string.Join(string.Empty, (from s in font.IdentifiedStyleStrings() orderby s select s));

		/// <summary>
		/// Constructing the FontCollection calls back into CreateEnumeratorFromKey with the new id.
		/// Disposal and replacement happen under the lock, so readers holding it never see a
		/// disposed collection.
		/// </summary>
		private void CreateFontCollection()
		{
			lock (collectionLock)
			{
				fontCollection?.Dispose();
				fontCollection = null;

				Interlocked.Add(ref collectionId, 1);
				using (var data = new DataBuffer(4))
				{
					data.Set(0, collectionId);
					fontCollection = new FontCollection(factory, this, data);
				}
			}
		}

		/// <summary>
		/// Returns null until the first collection is built. Matching uses Name rather than
		/// FullName.
		/// </summary>
		private Font FindMatchingFont(GdiFont gdiFont)
		{
			lock (collectionLock)
			{
				if (fontCollection == null)
					return null;

				return Zaldaren.Drawing.DirectWrite.DirectWrite.GetMatchingFont(gdiFont.Name, gdiFont.Style, fontCollection);
			}
		}

		/// <summary>
		/// Starts from a copy of the original LOGFONT, so size, weight and italic carry over, and
		/// swaps in the mapped face. A FontSubstitutes registry entry for that face replaces the
		/// name. faceName reports the final name. Returns null if no font is found.
		/// </summary>
		private LayoutFont CreateSubstitute(LayoutFont origFont, LOGFONT origLogFont, string mappedFaceName, byte mappedCharSet, out string faceName)
		{
			var logFont = Copy(origLogFont);
			logFont.lfFaceName = mappedFaceName;
			using (var fontSubstitutes = Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Windows NT\CurrentVersion\FontSubstitutes"))
			{
				// ReSharper disable once PossibleNullReferenceException
				var fontSub = (string) fontSubstitutes?.GetValue(mappedFaceName);
				if (!string.IsNullOrEmpty(fontSub))
					logFont.lfFaceName = fontSub;
			}
			logFont.lfCharSet = mappedCharSet;
			faceName = logFont.lfFaceName;
			using (var font = FindFont(logFont))
			{
				if (font != null)
					return new LayoutFont(font, origFont.FontSize, origFont.YOffset, faceName);
			}
			return null;
		}

		/// <summary>
		/// This and the three wrappers below forward to the calling thread's MLang object and
		/// return its HRESULT unchanged.
		/// </summary>
		private int GetFontCodePages(IntPtr hdc, IntPtr hFontOriginal, out uint dwFontCodePages)
		{
			return FontLink2.GetFontCodePages(hdc, hFontOriginal, out dwFontCodePages);
		}

		private int GetStrCodePages(string text, uint dwFontCodePages, out uint dwActualCodePages, out int pcchCodePages)
		{
			return CodePages.GetStrCodePages(text, text.Length, dwFontCodePages, out dwActualCodePages, out pcchCodePages);
		}

		private int MapFont(IntPtr hdc, uint dwActualCodePages, char chSrc, out IntPtr hFontLinked)
		{
			return FontLink2.MapFont(hdc, dwActualCodePages, chSrc, out hFontLinked);
		}

		private int ReleaseFont(IntPtr hFontLinked)
		{
			return FontLink2.ReleaseFont(hFontLinked);
		}

		/// <summary>
		/// The first of three checks that holds decides the replacement. If any of them throws, the
		/// font passed in is returned.
		/// </summary>
		private Font CoerceFont(GdiInterop gdiInterop, GdiFont gdiFont, Font matchingFont)
		{
			try
			{
				if (IsObliquedPureItalic(gdiFont, matchingFont))
				{
					// Some font collections support using the Oblique & Italic style name functionality.
					// We must always use Italic instead of Oblique.

					return ReplaceObliquedItalicWithItalic(gdiInterop, gdiFont, matchingFont);
				}

				if (IsBoldOblique(matchingFont))
				{
					// Instead of a bold font with simulated oblique, we want a simulated bold italic
					// which is applied to a real italic font - it will look much better.

					return ReplaceBoldObliqueWithItalicSimulatedBold(gdiInterop, gdiFont, matchingFont);
				}

				if (IsOnlyFontFileAndBoldWithSimulatedBold(gdiFont, matchingFont))
				{
					// There's only one font weight available, and we're trying to create a bold style font.
					// Remove bold simulation.

					return RemoveBoldSimulationFromBold(gdiInterop, gdiFont, matchingFont);
				}
			}
			catch
			{
			}

			return matchingFont;
		}

		/// <summary>
		/// Reads the face name in en-US, or at index 0 when that locale is absent. It needs both
		/// "Italic" and "Oblique" in the name, a GDI style of exactly Italic, and a font that is
		/// not a bold oblique.
		/// </summary>
		private static bool IsObliquedPureItalic(GdiFont gdiFont, Font matchingFont)
		{
			using (var names = matchingFont.FaceNames)
			{
				if (!names.FindLocaleName("en-US", out var index))
					index = 0;
				var name = names.GetString(index);
				return !IsBoldOblique(matchingFont) && gdiFont.Style == System.Drawing.FontStyle.Italic && name.Contains("Italic") && name.Contains("Oblique");
			}
		}

		/// <summary>
		/// Requires exactly oblique simulation, so a font with both bold and oblique simulation
		/// does not count.
		/// </summary>
		private static bool IsBoldOblique(Font font) => font.Weight >= FontWeight.Bold && font.Simulations == FontSimulations.Oblique;

		/// <summary>
		/// True for a family whose first normal font is bold or heavier and has only one weight,
		/// when GDI asked for bold and DirectWrite still added bold simulation; for example, a
		/// family whose only file is Bold.
		/// </summary>
		private static bool IsOnlyFontFileAndBoldWithSimulatedBold(GdiFont gdiFont, Font matchingFont)
		{
			bool boldIsAvailable;
			bool onlyHasOneFontFile;

			using (var matchingFonts = DirectWriteUtils.GetNormalFontsFromFamily(matchingFont))
			{
				using (var matchedFont = matchingFonts.GetFont(0))
				{
					onlyHasOneFontFile = DirectWriteUtils.GetFontWeightCount(matchedFont, matchingFonts) == 1;
					boldIsAvailable = matchedFont != null ? !(matchedFont.Weight < FontWeight.Bold) : false;
				}
			}

			return matchingFont.Weight >= FontWeight.Bold &&
					matchingFont.Simulations.HasFlag(FontSimulations.Bold) &&
					gdiFont.Bold &&
					boldIsAvailable &&
					onlyHasOneFontFile;
		}

		/// <summary>
		/// Resolves the same font with Regular GDI style and accepts it only if its style is
		/// Italic. On success the original is disposed, so the caller still owns exactly one font.
		/// </summary>
		private Font ReplaceObliquedItalicWithItalic(GdiInterop gdiInterop, GdiFont origGdiFont, Font origMatchedFont)
		{
			if (!origGdiFont.Italic)
				return origMatchedFont;

			using (var newGdiFont = new GdiFont(origGdiFont, System.Drawing.FontStyle.Regular))
			using (var newFont = gdiInterop.SafeFromLogFont(newGdiFont))
			{
				if (newFont == null)
					return origMatchedFont;

				using (var fontFace = CreateFontFace(newFont, FontSimulations.None))
				{
					var newMatchedFont = GetFontFromFontFace(fontFace);
					if (newMatchedFont == null || newMatchedFont.Style != FontStyle.Italic)
					{
						newMatchedFont?.Dispose();
						return origMatchedFont;
					}

					origMatchedFont.Dispose();
					return newMatchedFont;
				}
			}
		}

		/// <summary>
		/// Applies only when GDI asked for bold italic. If the italic request comes back Normal, it
		/// tries the family's regular-weight oblique instead. The result is accepted only if it is
		/// not Normal and its simulations are exactly Bold.
		/// </summary>
		private Font ReplaceBoldObliqueWithItalicSimulatedBold(GdiInterop gdiInterop, GdiFont origGdiFont, Font origMatchedFont)
		{
			if (!origGdiFont.Bold || !origGdiFont.Italic)
				return origMatchedFont;

			using (var newGdiFont = new GdiFont(origGdiFont, System.Drawing.FontStyle.Italic))
			using (var newFont = gdiInterop.SafeFromLogFont(newGdiFont))
			{
				if (newFont == null)
					return origMatchedFont;

				using (var fontFace = CreateFontFace(newFont, FontSimulations.Bold))
				{
					var newMatchedFont = GetFontFromFontFace(fontFace);

					if (newMatchedFont.Style == FontStyle.Normal)
					{
						// find hypothetical 'oblique' implementation in existing fonts
						using (var family = origMatchedFont.FontFamily)
						{
							using (var oblique = family.GetFirstMatchingFont(FontWeight.Regular, origMatchedFont.Stretch, FontStyle.Oblique))
							using (var obliqueFace = CreateFontFace(oblique, FontSimulations.Bold))
							{
								newMatchedFont.Dispose();
								newMatchedFont = GetFontFromFontFace(obliqueFace);
							}
						}
					}

					if (newMatchedFont == null || newMatchedFont.Style == FontStyle.Normal || newMatchedFont.Simulations != FontSimulations.Bold)
					{
						newMatchedFont?.Dispose();
						return origMatchedFont;
					}

					origMatchedFont.Dispose();
					return newMatchedFont;
				}
			}
		}

		/// <summary>
		/// Rebuilds the face without simulations, and accepts it only if it is still bold or
		/// heavier with no bold simulation.
		/// </summary>
		private Font RemoveBoldSimulationFromBold(GdiInterop gdiInterop, GdiFont origGdiFont, Font origMatchingFont)
		{
			if (!origGdiFont.Bold || !origMatchingFont.Simulations.HasFlag(FontSimulations.Bold))
				return origMatchingFont;

			using (var fontFace = CreateFontFace(origMatchingFont, FontSimulations.None))
			{
				var newMatchedFont = GetFontFromFontFace(fontFace);
				if (newMatchedFont == null || newMatchedFont.Weight < FontWeight.Bold || newMatchedFont.Simulations.HasFlag(FontSimulations.Bold))
				{
					newMatchedFont?.Dispose();
					return origMatchingFont;
				}

				origMatchingFont.Dispose();
				return newMatchedFont;
			}
		}

		/// <summary>
		/// A field-by-field copy, so CreateSubstitute's changes to face name and charset leave the
		/// caller's LOGFONT untouched.
		/// </summary>
		private static LOGFONT Copy(LOGFONT source) => new LOGFONT
		{
			lfHeight = source.lfHeight,
			lfWidth = source.lfWidth,
			lfEscapement = source.lfEscapement,
			lfOrientation = source.lfOrientation,
			lfWeight = source.lfWeight,
			lfItalic = source.lfItalic,
			lfUnderline = source.lfUnderline,
			lfStrikeOut = source.lfStrikeOut,
			lfCharSet = source.lfCharSet,
			lfOutPrecision = source.lfOutPrecision,
			lfClipPrecision = source.lfClipPrecision,
			lfQuality = source.lfQuality,
			lfPitchAndFamily = source.lfPitchAndFamily,
			lfFaceName = source.lfFaceName
		};
	}
}
