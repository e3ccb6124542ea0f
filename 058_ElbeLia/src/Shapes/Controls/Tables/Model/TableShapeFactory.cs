/*
 * Creates a table shape, either empty from given dimensions or filled from clipboard cells.
 * Creation is bracketed by a stage update, and the main form's editing context is refreshed when
 * the slide view sits in one.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms.Forms;
using System;

namespace ElbeLia.Shapes.Controls.Tables.Model
{
	public static class TableShapeFactory
	{
		public static void Create(Stage stage, ISlideBase slide, TableDimensions tableDimensions)
		{
			CreateShape(stage, tableShape => tableShape.Initialize(slide, tableDimensions));
		}

		internal static void Create(Stage stage, ISlideBase slide, ITableCellsClipboardData tableCellsClipboardData, bool pasteInPlace)
        {
	        CreateShape(stage, tableShape => tableShape.Initialize(slide, tableCellsClipboardData, pasteInPlace));
        }

		private static void CreateShape(Stage stage, Action<ITableShape> initializeTableShapeAction)
		{
			stage.BeginUpdate();
			try
			{
				ShapeFactory.Create<TableShape>(tableShape => initializeTableShapeAction(tableShape));

				// When the slide view's parent form is not a MainFormBase, the method returns
				// early. The finally block still ends the stage update.
				if (BaseCommand.SlideView.ParentForm is not MainFormBase mainForm)
					return;

				mainForm.UpdateEditingContext(true);
			}
			finally
			{
				// Sitting in finally, this pairs with BeginUpdate even when shape creation throws.
				stage.EndUpdate();
			}
		}
	}
}
