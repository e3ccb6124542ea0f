/*
 * Ribbon text entry that edits the next-slide text of the single selected Engage shape. Update
 * mirrors the command's enabled state and copies the shape's text into the box. Typing writes the
 * text back to the shape. The setting flag stops an update raised during that write from
 * overwriting what the user is typing.
 */
using Zaldaren.Design;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;
using ElbeLia.Shapes;

namespace ElbeLia.Commands
{
	public sealed class RibbonEngageNextSlideTextBox : RibbonTextEntry
	{
		private bool setting;

		public RibbonEngageNextSlideTextBox()
		{
			TextBox.Size = new Size(145, TextBox.Height);
		}

		protected override void Update(ICommand command)
		{
			base.Update(command);

			TextBox.Enabled = command.Enabled;

			IEngageWebObjectShape shape = GetShape();

			if (shape != null)
			{
				if (!setting)
				{
					// Assigned only when the text differs, so an unchanged value leaves the box
					// alone.
					if (TextBoxText != shape.NextSlideText)
					{
						TextBoxText = shape.NextSlideText;
					}
				}
			}
		}

		private IEngageWebObjectShape GetShape()
		{
			if (ProjectProvider.CurrentSlideBase == null ||
				ProjectProvider.CurrentSlideBase.SelectedShapes.Count != 1)
				return null;

			return ProjectProvider.CurrentSlideBase.SelectedShapes[0] as IEngageWebObjectShape;
		}

		protected override void OnTextChanged()
		{
			base.OnTextChanged();

			IEngageWebObjectShape shape = GetShape();

			if (shape != null)
			{
				setting = true;
				try
				{
					shape.NextSlideText = TextBoxText;
				}
				finally
				{
					// The finally block clears the flag even if the shape's setter throws.
					setting = false;
				}
			}
		}
	}
}
