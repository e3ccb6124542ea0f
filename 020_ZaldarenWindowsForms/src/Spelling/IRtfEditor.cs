/*
 * Contract for a rich-text editor that exposes RTF content and the selected text's character and
 * paragraph formatting as get/set properties. Discrete commands change font size, indent and case,
 * and FormattingChanged reports changes.
 */
using System;
using System.Drawing;
using Zaldaren.Drawing;
using TextAlign = Zaldaren.Enums.TextAlign;

namespace Zaldaren.Windows.Forms.Spelling
{
	public interface IRtfEditor
	{
		string Rtf{get; set;}
		string SelectedRtf {get;set;}
		string FontName{get; set;}
		float FontSize{get; set;}
		Color FontColor{get; set;}
		Color HighlightColor{get; set;}
		bool Bullet{get; set;}
		NumberingFormat NumberingFormat{get;set;}
		bool Bold{get; set;}
		bool Italic{get;set;}
		bool Underline{get; set;}
		bool StrikeOut{get; set;}

		bool Subscript{get; set;}
		bool Superscript{get; set;}

		int LineSpacing{get; set;}
		TextAlign TextAlign{get;set;}
		VerticalAlign VerticalAlign{get;set;}

		void ClearFormatting();
		void GrowFontSize();
		void ShrinkFontSize();
		void IncreaseIndent();
		void DecreaseIndent();
		void SetFontCase(FontCase fontCase);
		event EventHandler FormattingChanged;

		/// <summary>
		/// The Begin/End pair is declared alongside Editing, which reports the state between the
		/// two calls.
		/// </summary>
		void BeginEdit();
		void EndEdit();
		bool Editing{get;}

		/// <summary>
		/// The live-preview calls form a second Begin/End pair, with LivePreviewing as its state
		/// flag.
		/// </summary>
		void BeginLivePreview();
		void EndLivePreview();
		bool LivePreviewing{get;}
	}
}
