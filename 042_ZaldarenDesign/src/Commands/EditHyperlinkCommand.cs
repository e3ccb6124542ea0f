/*
 * Opens the hyperlink options for the single selected shape whose hyperlink is enabled. It looks
 * up, among that shape's triggers, the one matching the hyperlink's TriggerGuid, and shows
 * HyperlinkOptions for it inside an undo group.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    /// <summary>
	/// Represents a command for editing the hyperlink of a shape.
	/// </summary>
	public sealed class EditHyperlinkCommand : BaseCommand
	{

        internal EditHyperlinkCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.HyperLink16x16);

            Enabled = true;
        }

		public override string Text
		{
			get
			{
				return Zaldaren.Design.Properties.Resources.EditHyperlinkCommandText;
			}
		}

		public override string ToolTipTitle
		{
			get { return Zaldaren.Design.Properties.Resources.EditHyperlink; }
		}

		protected override void OnExecute(params object[] values)
		{
			var shapes = FormatterContext.Shapes;

			if (shapes.Count == 1)
			{
				using (UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.EditHyperlink))
				{
					IHyperlink hyperlink = shapes[0].Hyperlink;
					HyperlinkOptions.Show(shapes[0].Triggers.FindTriggerByGuid(hyperlink.TriggerGuid));
				}
			}
		}

		protected override void OnUpdate()
		{
			var shapes = FormatterContext.Shapes;
			// The count check comes before shapes[0] is read, so an empty selection hides the
			// command without indexing.
			Visible =
				HasProject &&
				EditingSlide &&
				shapes.Count == 1 &&
				shapes[0].Hyperlink.Enabled;

			Enabled = Visible;
		}

	}
}
