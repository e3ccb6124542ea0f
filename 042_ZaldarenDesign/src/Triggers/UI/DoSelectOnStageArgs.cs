/*
 * Pairs a combo box with an item index for a select-on-stage request; the combo can be reassigned,
 * but the index can't.
 */
using System.Windows.Forms;

namespace Zaldaren.Design.Triggers.UI
{
	public sealed class DoSelectOnStageArgs
	{
		public DoSelectOnStageArgs(ComboBox combo, int index)
		{
			this.Combo = combo;
			this.Index = index;
		}

		public ComboBox Combo { get; set; }
		public int Index { get; private set; }
	}
}
