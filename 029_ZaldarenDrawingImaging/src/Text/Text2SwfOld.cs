/*
 * Pulls text and its formatting out of a metafile. Add enumerates the metafile's records, and
 * MetafileCallback tracks the current GDI state in fields (selected font, text and background
 * colours, last brush colour). Along the way it collects font definitions, filled blits,
 * rectangles and text runs into the tables. Add then checks extraction by comparing the collected
 * text with the MetaSource's own plain text. Nothing resets the tables or _plaintext, so a second
 * Add call also compares text gathered from earlier metafiles. A separate static routine renders a
 * filled square into an SWF, reads the shape's bounds back and caches a scale factor shared by all
 * instances.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

using SwfScout;
using Zaldaren;
using Zaldaren.IO;
using Zaldaren.SwfGen;
using Zaldaren.Drawing;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.SwfSource;
using Zaldaren.SwfSource.Tags;
using Zaldaren.SwfSource.Tags.Fonts;
using Zaldaren.SwfSource.Tags.Shapes;

namespace Zaldaren.Drawing.Imaging.Text
{
	public sealed class Text2SwfOld : DisposableBase
	{
		readonly string _swfFilename = string.Empty;
		MetaSource _metaSource;

		/// <summary>
		/// Pixel-unit bounds of the current metafile; its location is the origin used for
		/// enumeration.
		/// </summary>
		RectangleF _bounds = RectangleF.Empty;
		/// <summary>
		/// When false, the callback skips every record but still lets enumeration continue.
		/// </summary>
		bool _valid = true;
		/// <summary>
		/// Every decoded ExtTextOutW string, joined in record order with no separator.
		/// </summary>
		string _plaintext = string.Empty;
		/// <summary>
		/// Object-table index of the last selected font that an ExtCreateFontIndirect record
		/// defined. It starts at 1, which may have no entry in _fonttable.
		/// </summary>
		uint _fontIndex = 1;
		Color _foreColor = Color.Black;
		Color _backColor = Color.White;
		/// <summary>
		/// Colour of the most recently created brush; it is stamped on later blit lines and
		/// rectangles.
		/// </summary>
		Color _lineColor = Color.Empty;
		
		readonly List<TextElement> _list = new List<TextElement>();
		/// <summary>
		/// Keyed by the EMF object index; a later font created under the same index replaces the
		/// entry.
		/// </summary>
		readonly Dictionary<uint, FontRec> _fonttable = new Dictionary<uint, FontRec>();
		readonly List<LineRec> _linetable = new List<LineRec>();
		readonly List<RectRec> _recttable = new List<RectRec>();

		readonly FontGenerator _fontGen;
		static float _calibration;
		/// <summary>
		/// Scratch value written by reader_TagRead while GetImageSize reads a file.
		/// </summary>
		static Size _bitmapSize;

		/// <summary>
		/// Incremented for each font selection and decremented for each text output.
		/// </summary>
		uint _fontrefcount;
		uint _fonthandle;

		// Calculate the _calibration constant
		static float GetCalibration()
		{
			// Zero means not yet computed; once set, the value is reused by every later call.
			if ( _calibration == 0f )
			{
				#region Create emf
				string emffile = PathHelper.GetTempFileName();
				using( Bitmap bitmap = new Bitmap(100, 100, PixelFormat.Format32bppArgb) )
				{
					using( Graphics target = Graphics.FromImage(bitmap) )
					{
						// The HDC must be released before the bitmap's Graphics is used again, so
						// ReleaseHdc sits in a finally block that runs even if creating the
						// metafile throws.
						IntPtr hdc = target.GetHdc();
						try
						{
							// Disposing the source Graphics and the Metafile completes the file on
							// disk before it is played back below.
							using( Metafile metafile = new Metafile(emffile, hdc, EmfType.EmfPlusDual) )
							{
								using( Graphics source = Graphics.FromImage(metafile) )
								{
									source.FillRectangle(Brushes.Red, new Rectangle(0, 0, 100, 100) );
								}
							}
						}
						finally
						{
							target.ReleaseHdc();
						}
					}
				}
				#endregion

				#region Draw emf onto movie and save
				string swf = PathHelper.GetTempFileName();
				FlashMovieClass swftarget = new FlashMovieClass();
				swftarget.InitLibrary("licensee@example.com", "LICENSE-KEY-PLACEHOLDER");
				swftarget.BeginMovie(0, 0, 100, 100, SWFSystemCoord.SWF_SYSTEM_PIXEL, 12, 8);
				swftarget.Compressed = true;
				swftarget.BackgroundMode = SWFBackgroundMode.SWF_BACKGROUND_TRANSPARENT;
				swftarget.HDC_HighQuality = true;
				swftarget.HDC_HighQuality_UseBuffer = true;
				swftarget.HDC_AutoEmbeddedFonts = true;
				// The metafile is played at scale 1 into the movie's HDC, then placed on the next
				// depth; the movie must be ended before it is saved.
				swftarget.PlayMetaFileToHDC(emffile, 0, 0, 1.0f, 1.0f);
				swftarget.PlaceFromHDC(swftarget.CurrentMaxDepth);
				swftarget.EndMovie();
				swftarget.SaveToFile(swf);
				#endregion
				
				Size size = GetImageSize(swf);
				// For example, a 100-pixel square read back as 2000 units wide gives 1.0, and one
				// 4000 units wide gives 0.5.
				_calibration = 1.0f / ( (float)size.Width / 2000f );

				File.Delete(emffile);
				File.Delete(swf);
			}
			return _calibration;
		}

		// Get size of image as a DefineShape
		static Size GetImageSize(string filename)
		{
			using( Stream stream = File.OpenRead(filename) )
			{
				// Resetting first means a file without any DefineShape yields Size.Empty; with
				// several shapes, the last one read wins.
				_bitmapSize = Size.Empty;
				BitStreamReader reader = new BitStreamReader(stream);
				Zaldaren.SwfSource.Tags.SwfReader swfReader = new Zaldaren.SwfSource.Tags.SwfReader();
				swfReader.TagRead += new TagReadEventHandler(reader_TagRead);

				// The size returned is whatever reader_TagRead stored while Read ran.
				swfReader.Read(reader, false, false);

				return _bitmapSize;
			}
		}

		static void reader_TagRead(object sender, TagReadEventArgs e)
		{
			if( e.Tag is DefineShape )
			{
				_bitmapSize = ((Zaldaren.SwfSource.Tags.Shapes.Shape)(e.Tag as DefineShape).Shape).GetBounds().Size;
			}
		}

		public Text2SwfOld( string swfFilename, FontGenerator fontGen ) : this(swfFilename, fontGen, 1, 1)
		{
		}

		public Text2SwfOld( string swfFilename, FontGenerator fontGen, int width, int height )
		{
			_swfFilename = swfFilename;
			_fontGen = fontGen;
		}

		/// <summary>
		/// Returns false if the bounds are under one pixel on either axis, if any step throws, or
		/// if the stripped texts differ. Returns true if there is no reference text, or if the
		/// stripped texts match. If both texts contain only ASCII-range letters, both strip to
		/// empty and the result is true.
		/// </summary>
		public bool Add( MetaSource metaSource )
		{
			try
			{
				_metaSource = metaSource;

				// Callback ...
				GraphicsUnit unit = GraphicsUnit.Pixel;
				_bounds = metaSource.Metafile.GetBounds(ref unit);
				if( (Math.Abs(_bounds.Width) < 1f) || (Math.Abs(_bounds.Height) < 1f) ) // This is GDI+ speak for an empty object
				{			
					return false; // Return here if _bounds are empty
				}

				// The callback never calls PlayRecord, so nothing is drawn; the 1x1 bitmap only
				// supplies a Graphics to enumerate against.
				using( Bitmap bitmap = new Bitmap(1, 1, PixelFormat.Format32bppArgb) )
				{
					using( Graphics graphics = Graphics.FromImage(bitmap) )
					{
						graphics.EnumerateMetafile(metaSource.Metafile, _bounds.Location, new Graphics.EnumerateMetafileProc(MetafileCallback));
					}
				}

				// failed to get plain text, so we cannot confirm to continue with text processing
				if( _metaSource.PlainText == null )
					return true;

				// check if text recognition worked OK
				string S1 = StripChars(_metaSource.PlainText);
				// The comparison is on letters only, so differences in whitespace, digits,
				// punctuation and ASCII letters are ignored.
				string S2 = StripChars(_plaintext);
				if( S1 != S2 ) // not the same, so text extraction failed
					return false; // There's text, but can't do it

				// passed
				return (S1 == S2);
			}
			catch
			{
				return false; // There's text, but can't do it
			}
		}

		// Drop whitespace and keep only the letters outside the range 'A'..'z'
		static string StripChars( string text )
		{
			// For example, "Grüße 1" becomes "üß": the ASCII letters fall inside 65..122 and the
			// digit is not a letter.
			char[] chs = CommonUtils.StripWhitespace(text).ToCharArray();
			StringBuilder sb = new StringBuilder();
			foreach( char ch in chs )
			{
				if( Char.IsLetter(ch) )
				{
					int ch2 = (int) ch;
					if( (ch2 < 65) || (ch2 > 122) )
					{
						sb.Append( ch ) ;
					}
				}
			}
			return sb.ToString();
		}

		// callback function
		bool MetafileCallback( EmfPlusRecordType recordType, int flags, int dataSize, IntPtr data, PlayRecordCallback callbackData )
		{
			// Returning true keeps enumeration going. Any exception is swallowed in the same way,
			// so one malformed record does not end the pass.
			try
			{
				if( ! _valid )
					return true;

				// Records that carry no data are ignored.
				if( data != IntPtr.Zero )
				{
					if( EmfPlusRecordType.EmfSelectObject == recordType )
					{
						EMRSELECTOBJECT emr = new EMRSELECTOBJECT();
						Marshal.PtrToStructure(data, emr);

						// Selecting an index that no font record created leaves _fontIndex
						// unchanged.
						if( _fonttable.ContainsKey(emr.ihObject) )
						{
							_fontIndex = emr.ihObject;
						}

						if( gdi32.GetObjectType((IntPtr) emr.ihObject) == Zaldaren.Runtime.InteropServices.ObjectType.OBJ_FONT )
						{
							_fonthandle = emr.ihObject;
							_fontrefcount++;
						}
					}
					else if( EmfPlusRecordType.EmfExtCreateFontIndirect == recordType )
					{
						EMREXTCREATEFONTINDIRECTW emr = new EMREXTCREATEFONTINDIRECTW();
						Marshal.PtrToStructure(data, emr);

						uint index = emr.ihFont;
						string fontName = emr.elfw.elfLogFont.lfFaceName;
						int fontSize = emr.elfw.elfLogFont.lfHeight;
						FontStyle fontStyle = FontStyle.Regular;
						// A weight of 700 counts as bold; 400 stays regular.
						if( emr.elfw.elfLogFont.lfWeight > 400 ) 
							fontStyle |= FontStyle.Bold;
						if( emr.elfw.elfLogFont.lfItalic > 0 ) 
							fontStyle |= FontStyle.Italic;
						if( emr.elfw.elfLogFont.lfUnderline > 0 ) 
							fontStyle |= FontStyle.Underline;
						if( emr.elfw.elfLogFont.lfStrikeOut > 0 ) 
							fontStyle |= FontStyle.Strikeout;

						// For an integer height this is a round trip, e.g. -13 becomes -260 and
						// then -13 again.
						fontSize = ( (int)Math.Round( (double)(fontSize * 20 * 8 / 8f) ) ) / 20;
						
						FontRec rec = new FontRec(index, fontName, fontSize, fontStyle);
						_fonttable[index] = rec;
					}
					else if( EmfPlusRecordType.EmfCreateBrushIndirect == recordType ) 
					{
						EMRCREATEBRUSHINDIRECT emr = new EMRCREATEBRUSHINDIRECT();
						Marshal.PtrToStructure(data, emr);

						// The brush's COLORREF becomes an opaque GDI+ colour.
						_lineColor = ColorTranslator.FromWin32((int) emr.lb.lbColor);
					}
					else if( EmfPlusRecordType.EmfBitBlt == recordType ) // emrbitblt
					{
						EMRBITBLT emr = new EMRBITBLT();
						Marshal.PtrToStructure(data, emr);

						// Only blits with this raster-operation code are kept, as line records
						// coloured with the last brush.
						if( emr.dwRop == 15728673 )
						{
							LineRec rec = new LineRec(_lineColor, new Rectangle( emr.xDest, emr.yDest, emr.cxDest, emr.cyDest ) );
							_linetable.Add(rec);
						}
					}
					else if( EmfPlusRecordType.EmfRectangle == recordType )
					{
						EMRRECTANGLE emr = new EMRRECTANGLE();
						Marshal.PtrToStructure(data, emr);
						// EMF bounds are inclusive, so one is added on each axis to turn them into
						// a width and height.
						emr.rclBounds.Width++;
						emr.rclBounds.Height++;
						
						RectRec rec = new RectRec(_lineColor, (Rectangle)emr.rclBounds);
						_recttable.Add(rec);
					}
					else if( EmfPlusRecordType.EmfSetTextColor == recordType )
					{
						EMRSETTEXTCOLOR emr = new EMRSETTEXTCOLOR();
						Marshal.PtrToStructure(data, emr);
						// Alpha is dropped, so the stored colour is always opaque; the same
						// applies to the background colour below.
						_foreColor = Color.FromArgb( emr.crColor.R, emr.crColor.G, emr.crColor.B );

					}
					else if( EmfPlusRecordType.EmfSetBkColor == recordType )
					{
						EMRSETBKCOLOR emr = new EMRSETBKCOLOR();
						Marshal.PtrToStructure(data, emr);
						_backColor = Color.FromArgb( emr.crColor.R, emr.crColor.G, emr.crColor.B );
					}
					else if( EmfPlusRecordType.EmfExtTextOutW == recordType )
					{
						EMREXTTEXTOUTW emr = new EMREXTTEXTOUTW();
						Marshal.PtrToStructure(data, emr);
						
						// decrement font reference counter. DOC: by making the text out call, 
						// we are passed the font object. If at the end of the processing this 
						// counter is not one, that means there are font objects left unrefrenced
						_fontrefcount--; 

						// string and spacing array must lie within the record data
						long charCount = emr.emrtext.nChars;
						// offString is relative to the start of the record, while data begins after
						// the 8-byte EMR type and size header.
						int textOffset = (int)emr.emrtext.offString - 8;
						// offDx is also relative to the record start, so this works out to offDx
						// minus 8. For example, offString 76 and offDx 80 give textOffset 68 and
						// dxOffset 72.
						int dxOffset = textOffset + (int)emr.emrtext.offDx - (int)emr.emrtext.offString;

						// spacing
						if( charCount > 0
							&& textOffset >= 0
							&& textOffset + charCount * 2L <= dataSize
							&& dxOffset >= 0
							&& dxOffset + charCount * 4L <= dataSize )
						{
							// The checks above guarantee 2 bytes per character of text and 4 bytes
							// per advance within dataSize. A record that fails them adds no text,
							// although the font counter has already been decremented.
							int[] widths = new int[emr.emrtext.nChars];
							Marshal.Copy(data + dxOffset, widths, 0, widths.Length);
							short[] spacing = new short[emr.emrtext.nChars];
							for( int i = 0; i < widths.Length; i ++ )
							{
								// Each advance is multiplied by 20, so 7 becomes 140. The short
								// cast wraps above 1638: 1700 gives 34000, which becomes -31536.
								spacing[i] = (short) ( widths[i] * 20 );
							}

							// text output
							char[] text = new char[emr.emrtext.nChars];
							// UTF-16 characters, which matches the 2-bytes-per-character bound
							// checked above.
							Marshal.Copy(data + textOffset, text, 0, text.Length);
							string plaintext = new string(text);
							_plaintext += plaintext;

							Rectangle bounds = (Rectangle)emr.rclBounds;
							bounds.Width++;
							bounds.Height++;
							Color backColor = _backColor;
							// Without ETO_OPAQUE the run has no background of its own, so
							// Color.Empty marks it as transparent.
							if( ( emr.emrtext.fOptions & 2u ) == 0 ) // ETO_OPAQUE
							{
								backColor = Color.Empty;
							}
							
							// Font index and colours are taken as they stand when this record is
							// reached, so record order decides the formatting.
							TextElement item = new TextElement(plaintext, bounds, _fontIndex, _foreColor, backColor, spacing);
							_list.Add(item);
						}
					}
				}
				return true;
			}
			catch
			{
				return true;
			}
		}

		#region Create Text element class
		internal sealed class FontRec
		{
			public uint Index { get; set; }
			public string FontName = "Arial";
			public float FontSize = 8.5F;
			public FontStyle FontStyle;

			public FontRec(uint index, string fontName, float fontSize, FontStyle fontStyle)
			{
				Index = index;
				FontName = fontName;
				FontSize = fontSize;
				FontStyle = fontStyle;

				// Negative LOGFONT heights are made positive and scaled, e.g. -13 becomes 12.48;
				// positive heights are kept unchanged.
				if( FontSize < 0 )
				{
					FontSize = Math.Abs(FontSize);
					FontSize *= 0.96f;
				}
			}
		}

		/// <summary>
		/// A filled blit area together with the brush colour current at the time.
		/// </summary>
		internal sealed class LineRec
		{
			public Color Color { get; set; }
			public Rectangle Bounds { get; set; }
			public LineRec(Color color, Rectangle bounds)
			{
				Color = color;
				Bounds = bounds;
			}
		}

		internal sealed class RectRec
		{
			public Color Color { get; set; }
			public Rectangle Bounds { get; set; }

			public RectRec(Color color, Rectangle bounds)
			{
				Color = color;
				Bounds = bounds;
			}
		}

		#region struct TextRecord
		internal struct TextRec
		{
			public DefineFont df { get; set; }
			public string FontName { get; set; }
			public float FontSize { get; set; }
			public FontStyle FontStyle { get; set; }
			public bool Underline { get; set; }
			public bool StrikeOut { get; set; }
			public string Text { get; set; }
			public Color ForeColor { get; set; }
			public Color BackColor { get; set; }
			public Rectangle Bounds { get; set; }
			public short[] Spacing { get; set; } // This is the size to draw the text in
		}
		#endregion

		#region class TextElement
		/// <summary>
		/// One captured text run; FontIndex is a key into _fonttable and may have no entry there.
		/// </summary>
		internal sealed class TextElement
		{
			public string Text { get; set; }
			public Rectangle Bounds { get; set; }
			public uint FontIndex { get; set; }
			public Color ForeColor { get; set; }
			public Color BackColor { get; set; }
			public short[] Spacing { get; set; }

			internal TextElement(string text, Rectangle bounds, uint fontIndex, Color foreColor, Color backColor, short[] spacing)
			{
				this.Text = text;
				this.Bounds = bounds;
				this.FontIndex = fontIndex;
				this.ForeColor = foreColor;
				this.BackColor = backColor;
				this.Spacing = spacing;
			}
		}
		#endregion
		#endregion

#region properties
		public string SwfFilename { get { return _swfFilename; } }
#endregion

#region Dispose
		/// <summary>
		/// Neither override releases anything.
		/// </summary>
		protected override void DisposeManagedResources() { }
		protected override void DisposeUnmanagedResources() { }
#endregion
	}
}
