namespace Zaldaren.Design.Commands.Ribbon
{
    using Zaldaren.Design;
    using Zaldaren.Design.UI.Ribbon;
    using Zaldaren.Design.Toolbox;
    using Zaldaren.Drawing;
    using Zaldaren.Design.Properties;
    using Zaldaren.Design.Shapes.MotionPaths;
    using Zaldaren.Enums;
    using Zaldaren.Resources;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    /// <summary>
    /// A command that represents the creation of a new custom motion path.
    /// </summary>
    public sealed class NewCustomMotionPathCommand : BaseCommand
    {
        internal NewCustomMotionPathCommand()
        {
            Shortcut = Shortcut.None;
            Events = ProjectEvent.None;
            Image = StockResources.GetSharedImage(StockImages.CustomMotionPath);
        }

        /// <summary>
        /// Gets a value representing the text that appears on the control.
        /// </summary>
        public override string Text
        {
            get { return Resources.NewCustomMotionPathCommandText; }
        }

        /// <summary>
        /// Gets a value representing the title displayed in the tooltip.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return Resources.NewCustomMotionPathCommandToolTipTitle; }
        }

        private void AddShape(object sender, StageOperationEventArgs e)
        {
            // With no current slide the drawn path is ignored.
            if (ProjectProvider.CurrentSlideBase != null)
            {
                using (var undo = UndoManager.BeginUndoGrouping(Resources.CustomAnimationTransactionName))
                {
                    // CallBackData is the shape list passed to StartAdd in OnExecute. Any other
                    // value is skipped.
                    if (e.CallBackData is IList<IShape> shapesForPath)
                    {
                        undo.Add(ProjectProvider.CurrentSlideBase);
                        foreach (var shape in shapesForPath)
                        {
                            // Each shape gets a fresh copy of the drawn points, so offsets never
                            // build up across shapes.
                            var _ = new List<PointF>(e.Points);

                            // With one shape the points stay as drawn. With several, each copy is
                            // moved so its first point sits on that shape's centre.
                            if (shapesForPath.Count > 1)
                            {
                                // Example: first point (100,50) and a shape at Left 10, Width 40,
                                // Top 20, Height 20 give centre (30,30), offset (70,20), and every
                                // point moves by (-70,-20).
                                var xOff = _[0].X - (shape.Left + shape.Width / 2);
                                var yOff = _[0].Y - (shape.Top + shape.Height / 2);
                                for (var i = 0; i < _.Count; i++)
                                    _[i] = new PointF(_[i].X - xOff, _[i].Y - yOff);
                            }

                            // The path keeps these points where they are rather than centring them.
                            e.Shape = ShapeFactory.CreateShape<ICustomMotionPath>(path => path.Initialize(shape, CustomMotionPathType.Freeform, _.ToArray(), false));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="values">The values passed to the command.</param>
        protected override void OnExecute(params object[] values)
        {
            // Null or empty values, or no stage, start no drawing.
            if (Stage != null && values is { Length: > 0 })
            {
                // A first value that is not an IList<IShape> becomes null and is still passed on.
                var shapesForPath = values[0] as IList<IShape>;
                Stage.StartAdd(StageDrawStyle.Freeform, AddShape, null, false, shapesForPath);
            }
        }

        /// <summary>
        /// Determines if the command should display and be able to execute.
        /// </summary>
        protected override void OnUpdate()
        {
            // Needs an open project and a current slide.
            Enabled = HasProject && (ProjectProvider.CurrentSlideBase != null);
            Visible = true;
        }
    }
}
