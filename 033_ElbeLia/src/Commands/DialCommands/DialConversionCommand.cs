using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Windows.Forms.Commands;

namespace ElbeLia.Commands.DialCommands
{
	/// <summary>
	/// Abstract base class for dial conversion commands.
	/// </summary>
	public abstract class DialConversionCommand : BaseCommand
	{
		/// <inheritdoc />
		protected override void OnExecute(params object[] values)
		{
			// let's store the initially selected shapes so that we can re-select them after conversion
			var selection = GetSelectedShapesAsDialConvertibles();

			// Only a successful conversion marks the project dirty and repaints. A false result
			// leaves both untouched.
			if (PerformConversion(selection))
			{
				// send a project notification so that we mark the project as dirty and save our changes
				Command.NotifyHistoryChanged();

				// need to resize the canvas to re-paint the control
				Stage?.Invalidate();
			}
		}

		/// <summary>
		/// Gets a dial convertible list of shape from those that are selected.
		/// </summary>
		protected List<IDialConvertible> GetSelectedShapesAsDialConvertibles()
		{
			// Every selected shape is wrapped, convertible or not, and the callers' rules decide
			// what the list allows. An empty selection yields an empty list, and each call builds
			// a new list.
			return new List<IDialConvertible>(FormatterContext.Shapes.Select(s =>
				new DialConvertibleShapeWrapper(s)).ToArray());
		}

		/// <summary>
		/// Performs the actual conversion, that is, convert the selection to or from a dial.
		/// </summary>
		/// <param name="currentConvertibleShapes">The shapes that are convertible to dials.</param>
		/// <returns>True if the conversion was successful, otherwise false.</returns>
		protected abstract bool PerformConversion(List<IDialConvertible> currentConvertibleShapes);
	}
}
