using System;
using System.Text;
using System.Drawing;
using System.Collections.Generic;

using Zaldaren.Drawing;

namespace Zaldaren.Windows.Forms.Spelling
{
	/// <summary>
	/// Converts Rich Text (RTF) to SpellingTokens and
	/// back again.
	/// </summary>
	/// <remarks>
	/// We have to have this class for two main reasons: 1. RichEditControl
	/// doesn't have rules on how to read embedded blocks. ie, everything between
	/// the RTF header and the RETF footer is invalid RTF unless you strip
	/// those out. 2. RichEditControl does not let us set parts of the text
	/// without clobbering any other aspect of the RTF. That means alignment
	/// is lost, coloring and everything else too. The replacement mechanism
	/// simply does not work.
	/// </remarks>
	public sealed class RichTextConverter
	{
		private Color _defaultForeColor = Color.Black;
		private Color _defaultLinkColor = Color.Blue;
		private string _defaultRtf = string.Empty;
		private string _defaultFontName = "Zaldaren";
		private float _defaultFontSize = 11F;
		private string _majorFontName = "Zaldaren";
		private string _minorFontName = "Zaldaren";

		private const string colortbl = @"{\colortbl ;\red<!red>\green<!green>\blue<!blue>;}";
		HorizontalAlign _defaultAlignment;
		FontStyle _defaultFontStyle;


		public RichTextConverter() 
		{
			// Template for plain text. ConvertToRtf fills each <!...> placeholder, and the input
			// goes in at <!text> as one paragraph with colour 1 and the default style toggled on
			// before it and off after it.
			_defaultRtf = "{\\rtf1\\ansi\\ansicpg1252\\deff0\\deflang1033{\\fonttbl{\\f0\\fnil\\fcharset0 <!fontname>;}}\r\n"
				+ "{\\colortbl ;\\red<!red>\\green<!green>\\blue<!blue>;}\\viewkind4\\uc1\\pard<!palign>\\cf1<!u1><!b1><!i1><!s1>\\f0\\fs<!fontsize> <!text>\\cf1<!u0><!b0><!i0><!s0>\\par\r\n"
				+ "}\r\n"
				+ "\0";
		}

		/// <summary>
		/// Gets or sets the default RTF for this spelling framework.
		/// </summary>
		public string DefaultRtf
		{
			get
			{
				StringBuilder sb = new StringBuilder(this._defaultRtf);
				string df = this.DefaultFontName;
				// Heading and body scheme names switch the template to the major or minor
				// placeholder. Only the returned copy changes, and _defaultRtf keeps <!fontname>.
				if(df.EndsWith(" (Heading)")) {
					ReplaceFont(sb, "<!fontname>", "<!majorfontname>");
				}
				else if(df.EndsWith(" (Body)")) {
					ReplaceFont(sb, "<!fontname>", "<!minorfontname>");
				}

				return sb.ToString();
			}
			set{this._defaultRtf = value;}
		}

		/// <summary>
		/// Gets or sets the default font name.
		/// </summary>
		public string DefaultFontName
		{
			get{return this._defaultFontName;}
			set{this._defaultFontName = value;}
		}

		/// <summary>
		/// Gets or sets the major font name for 
		/// the default font scheme.
		/// </summary>
		public string MajorFontName
		{
			get{return this._majorFontName;}
			set{this._majorFontName = value;}
		}

		/// <summary>
		/// Gets or sets the minor font name for 
		/// the default font scheme.
		/// </summary>
		public string MinorFontName
		{
			get{return this._minorFontName;}
			set{this._minorFontName = value;}
		}

		/// <summary>
		/// Gets or sets the default paragraph alignment.
		/// </summary>
		public HorizontalAlign DefaultAlignment
		{
			get{return this._defaultAlignment;}
			set{this._defaultAlignment = value;}
		}

		/// <summary>
		/// Gets or sets the default font style.
		/// </summary>
		public FontStyle DefaultFontStyle
		{
			get{return this._defaultFontStyle;}
			set{this._defaultFontStyle = value;}
	}

		/// <summary>
		/// Gets or sets the default font size.
		/// </summary>
		public float DefaultFontSize
		{
			get{return this._defaultFontSize;}
			set{this._defaultFontSize = value;}
		}

		/// <summary>
		/// Gets or sets the default text foreground color.
		/// </summary>
		public Color DefaultForeColor
		{
			get{return this._defaultForeColor;}
			set{this._defaultForeColor = value;}
		}

		/// <summary>
		/// Gets or sets the default link color.
		/// </summary>
		public Color DefaultLinkColor
		{
			get{return this._defaultLinkColor;}
			set{this._defaultLinkColor = value;}
		}

		private static string GetFontTable(string rtf, ref int startIndex, ref int length)
		{
			startIndex = rtf.IndexOf(@"{\fonttbl");
			// The span runs from "{\fonttbl" through the first ";}}", hence the +3. For
			// "{\fonttbl{\f0\fnil\fcharset0 X;}}" the start is 0 and the length is 30 + 3 = 33.
			// With no font table the start is -1 and IndexOf throws.
			length = rtf.IndexOf(";}}", startIndex) - startIndex;
			length += 3;

			return rtf.Substring(startIndex, length);
		}

		private static string GetFontTable(string rtf)
		{
			int ignora = 0;
			int ignorb = -1;

			return RichTextConverter.GetFontTable(rtf, ref ignora, ref ignorb);
		}

		private static void ReplaceFont(StringBuilder sb, string oldFontName, string newFontName)
		{
			int start = 0;
			int length = -1;

			string old = RichTextConverter.GetFontTable(sb.ToString(), ref start, ref length);
			// Only the font-table span is rewritten, so the same name in body text is left alone.
			if(old.IndexOf(oldFontName) > -1)
			{
				old = old.Replace(oldFontName, newFontName);
				sb.Remove(start, length);
				sb.Insert(start, old);
			}
		}
		
		#region RTF To Tokens

		private static string GetColorTable(string rtf, ref int startIndex, ref int length)
		{
			startIndex = rtf.IndexOf(@"{\colortbl");
			// This stops at the first ";}", which ends the table because each entry's ";" is
			// followed by "\red" or "}".
			length = rtf.IndexOf(";}", startIndex) - startIndex;
			length += 2;

			return rtf.Substring(startIndex, length);
		}

		private static string GetColorTable(string rtf)
		{
			int ignora = 0;
			int ignorb = -1;

			return RichTextConverter.GetColorTable(rtf, ref ignora, ref ignorb);
		}

		/// <summary>
		/// Sets the RichText value of the control, with SpellingToken codes
		/// already substituted.
		/// </summary>
		/// <param name="rtf">RichText to assign to the 
		/// control.</param>
		/// <returns>Spelling tokens. This is both the original text and the 
		/// tokens.</returns>
		public string ConvertToTokens(string rtf)
		{
			StringBuilder sb;

			// Only input starting with "{\rtf" is parsed. Anything else is treated as plain text
			// and wrapped in DefaultRtf.
			if(rtf.StartsWith(@"{\rtf"))
			{
				sb = new StringBuilder(rtf);
				// With no colour table, one is inserted with a placeholder colour 1 and \cf1 is
				// added after every \f0 so the text uses it.
				if(rtf.IndexOf(@"{\colortbl") == -1)
				{
					sb.Replace(@"\viewkind4", RichTextConverter.colortbl);
					sb.Replace(@"\f0", @"\f0\cf1");
				}
				else if(rtf.IndexOf(@"{\colortbl ;\red0\green0\blue0;") > -1)
				{
					sb.Replace(@"{\colortbl ;\red0\green0\blue0;", @"{\colortbl ;\red<!red>\green<!green>\blue<!blue>;");
				}

				Color color = this.DefaultForeColor;
				// Any colour entry equal to DefaultForeColor becomes a placeholder so ConvertToRtf
				// writes the current default. The foreground runs first, so if both defaults are
				// equal the link placeholders never appear.
				sb.Replace(@"\red" + color.R.ToString() + @"\green" + color.G.ToString() + @"\blue" + color.B.ToString(), @"\red<!red>\green<!green>\blue<!blue>");

				color = this.DefaultLinkColor;
				sb.Replace(@"\red" + color.R.ToString() + @"\green" + color.G.ToString() + @"\blue" + color.B.ToString(), @"\red<!linkred>\green<!linkgreen>\blue<!linkblue>");

				// These prefixes must match the ones ConvertToRtf writes back, or major and minor
				// fonts do not round-trip.
				string majorFont = @"\fprq1\fcharset0 " + this.MajorFontName;
				string minorFont = @"\fprq2\fcharset0 " + this.MinorFontName;

				RichTextConverter.ReplaceFont(sb, majorFont, "<!majorfontname>");
				RichTextConverter.ReplaceFont(sb, minorFont, "<!minorfontname>");
				// The default name is replaced last, after the major and minor entries are already
				// placeholders.
				RichTextConverter.ReplaceFont(sb, this.DefaultFontName, "<!fontname>");

				// RTF \fs counts half-points, so 11F gives \fs22. The cast truncates, so 10.75F
				// gives \fs21.
				int fontSize = (int) (this.DefaultFontSize * 2);
				sb.Replace(@"\fs" + fontSize.ToString(), @"\fs<!fontsize>");

                var align = this.DefaultAlignment;

                if (align != HorizontalAlign.Left)
                {
                    sb.Replace(
               			align == HorizontalAlign.Center
               				? @"\qc"
               				: align == HorizontalAlign.Right
               					? @"\qr"
               					: align == HorizontalAlign.Justify
               						? @"\qj"
               						: @"\ql"
               			, "<!palign>");
                }
                else {
               		// Left text usually has no \ql, so a placeholder goes after every \pard to
               		// give ConvertToRtf a place to write the alignment.
               		sb.Replace(@"\ql", "<!palign>");
               		string tmp = sb.ToString();
               		if(tmp.IndexOf("<!palign>") == -1) {
               			sb.Replace(@"\pard\", @"\pard<!palign>\");
               		}
                }

			}
			else
			{
				sb = new StringBuilder(this.DefaultRtf, this.DefaultRtf.Length);
				sb.Replace("<!text>", rtf);
			}
			return sb.ToString();
		}
		#endregion

		#region Tokens To RTF
		/// <summary>
		/// Gets the text from the current control.
		/// </summary>
		/// <param name="tokens">The spelling tokens to convert.</param>
		/// <returns>Rich Text.</returns>
		public string ConvertToRtf(string tokens)
		{
			StringBuilder sb;
			if(!tokens.StartsWith(@"{\rtf"))
			{
				sb = new StringBuilder(this.DefaultRtf, this.DefaultRtf.Length * 2);
				sb.Replace("<!text>", tokens);
			}
			else
			{
				sb = new StringBuilder(tokens, tokens.Length * 2);
			}
			string majorFont = @"\fprq1\fcharset0 " + this.MajorFontName;
			string minorFont = @"\fprq2\fcharset0 " + this.MinorFontName;

			// This is the inverse of ConvertToTokens. Tokens made with the same property values
			// come back with their original fonts, size and colours.
			RichTextConverter.ReplaceFont(sb, "<!majorfontname>", majorFont);
			RichTextConverter.ReplaceFont(sb, "<!minorfontname>", minorFont);
			RichTextConverter.ReplaceFont(sb, "<!fontname>", this.DefaultFontName);

			int fontSize = (int) (this.DefaultFontSize * 2);
			sb.Replace("<!fontsize>", fontSize.ToString());

			Color color = this.DefaultForeColor;
			sb.Replace("<!red>", color.R.ToString());
			sb.Replace("<!green>", color.G.ToString());
			sb.Replace("<!blue>", color.B.ToString());

			color = this.DefaultLinkColor;
			sb.Replace("<!linkred>", color.R.ToString());
			sb.Replace("<!linkgreen>", color.G.ToString());
			sb.Replace("<!linkblue>", color.B.ToString());

			HorizontalAlign align = this.DefaultAlignment;
			// For any other alignment the placeholder is removed and the paragraph keeps RTF's
			// default.
			sb.Replace("<!palign>", align == HorizontalAlign.Center
				? @"\qc"
				: align == HorizontalAlign.Right
				? @"\qr"
				: align == HorizontalAlign.Justify
				? @"\qj"
				: string.Empty);

			// Each style flag writes an on/off pair around the text, and clear flags empty both
			// placeholders. Bold|Italic gives "\b\i text\b0\i0".
			FontStyle style = this.DefaultFontStyle;
			string u1 = string.Empty, u0 = string.Empty;
			if( (style & FontStyle.Underline) == FontStyle.Underline)
			{
				u1 = @"\ul";
				u0 = @"\ulnone";
			}
			sb.Replace("<!u1>", u1);
			sb.Replace("<!u0>", u0);

			string b1 = string.Empty, b0 = string.Empty;
			if( (style & FontStyle.Bold) == FontStyle.Bold)
			{
				b1 = @"\b";
				b0 = @"\b0";
			}
			sb.Replace("<!b1>", b1);
			sb.Replace("<!b0>", b0);

			string i1 = string.Empty, i0 = string.Empty;
			if( (style & FontStyle.Italic) == FontStyle.Italic)
			{
				i1 = @"\i";
				i0 = @"\i0";
			}
			sb.Replace("<!i1>", i1);
			sb.Replace("<!i0>", i0);

			string s1 = string.Empty, s0 = string.Empty;
			if( (style & FontStyle.Strikeout) == FontStyle.Strikeout)
			{
				s1 = @"\strike";
				s0 = @"\strike0";
			}
			sb.Replace("<!s1>", s1);
			sb.Replace("<!s0>", s0);

			return sb.ToString();
		}

		#endregion
	}
}
