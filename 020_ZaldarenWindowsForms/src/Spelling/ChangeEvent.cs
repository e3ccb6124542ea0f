using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms.Spelling
{
	/// <summary>
	/// One change found by <see cref="ChangeManager.AnalyzeChange"/>: the text replaced at Start and
	/// the selections before and after it. A change of the selection alone has Start -1 and no text.
	/// </summary>
	internal class ChangeEvent
	{
		public ChangeEvent(CHARRANGE selectionBefore, CHARRANGE selectionAfter)
			: this(-1, selectionBefore, string.Empty, selectionAfter, string.Empty)
		{
		}

		public ChangeEvent(int start, CHARRANGE selectionBefore, string textBefore, CHARRANGE selectionAfter, string textAfter)
		{
			Start = start;
			SelectionBefore = selectionBefore;
			TextBefore = textBefore;
			SelectionAfter = selectionAfter;
			TextAfter = textAfter;
		}

		public int Start { get; }

		public CHARRANGE SelectionBefore { get; }

		public string TextBefore { get; }

		public CHARRANGE SelectionAfter { get; }

		public string TextAfter { get; }
	}
}
