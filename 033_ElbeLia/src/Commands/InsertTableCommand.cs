/*
 * Inserts a table into the slide being edited, using the row and column sizes passed as the first
 * execute argument. OnExecute records the slide's shape collection in an undo group before the
 * table factory adds shapes, so one undo step takes the whole table back out.
 */
using System.Linq;
using Zaldaren.Drawing;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Model;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes.Controls.Tables.Model;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands
{
    internal class InsertTableCommand : BaseCommand
    {
        #region Constructors

        public InsertTableCommand()
        {
        }

        #endregion

        #region Properties

        public override string Text
        {
            get { return Resources.InsertTable; }
        }

        public override string ToolTipTitle
        {
            get { return Resources.InsertTable; }
        }

        #endregion

        #region Methods

        protected override void OnExecute(params object[] values)
        {
            ISlideBase slide = ProjectProvider.CurrentSlideBase;

            // Does nothing when no slide is open or when the first argument is missing or is not a
            // TableDimensions. An empty values array gives null from FirstOrDefault, which fails
            // the type test before First could throw.
            if (slide == null || !(values.FirstOrDefault() is TableDimensions))
                return;

            using (IUndoGroup undo = CommandBase.UndoManager.BeginUndoGrouping(Resources.InsertTable, null))
            {
                TableDimensions dimensions = (TableDimensions)values.First();
                // The collection has to be recorded before Create runs, or the undo group has no
                // earlier state to restore.
                undo.Add(slide.Shapes);
                TableShapeFactory.Create(Stage, slide, dimensions);
            }
        }

        protected override void OnUpdate()
        {
        }

        #endregion
    }
}
