/*
 * Presents one table cell as a spell-check block. The cell text is copied once at construction,
 * the checker marks a range with SetRange, and Replace edits that range in a temporary editor.
 * Changed then pushes the edited text back through the provider. Starting, Completed, ShowContext
 * and Aborted do nothing.
 */
using Zaldaren.Design;
using Zaldaren.Text;
using Zaldaren.Windows.Forms.Spelling;
using System;
using IBlock = Zaldaren.Windows.Forms.Spelling.IBlock;
using Range = Zaldaren.Text.Range;

namespace ElbeLia.Shapes.Controls.Tables
{
	internal sealed class TableCellTextBlock : IBlock
	{
		private readonly ITableCellSpellingProvider tableCellSpellingProvider;

		/// <summary>
		/// Holds Range.None until the checker calls SetRange; both GetRange and Replace read it.
		/// </summary>
		private Range selection = Range.None;

		public TableCellTextBlock(ITableCellSpellingProvider tableCellSpellingProvider)
		{
			this.tableCellSpellingProvider = tableCellSpellingProvider;
			TextToSpellCheck = tableCellSpellingProvider.State;
			BlockGuid = Guid.NewGuid();
		}

		public Guid BlockGuid { get; }

		public string Link => tableCellSpellingProvider.Link;

		public bool ShowLink => ProjectProvider.Current.Supports(ProjectFeature.Links);

		public string TextToSpellCheck { get; set; }

		public void GetRange(ref int start, ref int end)
		{
			start = selection.Begin;
			end = selection.End;
		}

		public void SetRange(int start, int end)
		{
			selection = new Range(start, end);
		}

		/// <summary>
		/// Loads the current text, replaces the stored range and keeps the editor's resulting
		/// state; the cell only sees the result when Changed runs.
		/// </summary>
		public void Replace(string text)
		{
			using (var textEditor = new TextEditor())
			{
				textEditor.LoadRtfOrState(TextToSpellCheck);
				textEditor.Control.Select(selection.Begin, selection.Length);
				textEditor.Control.Document.Selection.Text = text;

				TextToSpellCheck = textEditor.Control.Document.State;
			}
		}

		public void Starting()
		{
		}

		public void Completed()
		{
		}

		public void ShowContext()
		{
		}

		public void Aborted()
		{
		}

		public void Changed()
		{
			tableCellSpellingProvider.Changed(TextToSpellCheck);
		}

		public void LinkClicked(SpellingLinkClickedEventArgs e)
		{
			tableCellSpellingProvider.LinkClicked(e);
		}
	}
}
