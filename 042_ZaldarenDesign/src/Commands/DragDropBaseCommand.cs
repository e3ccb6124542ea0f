/*
 * Shared base for drag-and-drop context menu commands. OnUpdate recomputes IsDropTarget for
 * FormatterContext.Shapes and then passes those shapes to DoUpdate. OnExecute calls DoExecute once
 * per shape when a slide is current. Subclasses override DoUpdate and DoExecute and read
 * IsDropTarget, which is only current after OnUpdate has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Globalization;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    /// <summary>
	/// Base class for command that deals with drag and drop context menus.
	/// </summary>
	public class DragDropBaseCommand : BaseCommand
	{

        /// <summary>
        /// True only when every shape in FormatterContext.Shapes was found to be a drop target
        /// during the last OnUpdate.
        /// </summary>
        private bool isdroptarget;

        internal DragDropBaseCommand()
        {

        }

        public override string Text
        {
            get { return string.Empty; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected bool IsDropTarget
        {
            get { return isdroptarget; }
        }

        protected override void OnExecute(params object[] values)
        {
            if (ProjectProvider.CurrentSlide != null)
            {
                foreach (IShape shape in FormatterContext.Shapes)
                {
                    DoExecute(shape);
                }
            }
        }

        protected override void OnUpdate()
        {
            // Reset first, so it stays false, and DoUpdate is not called, when there is no current
            // slide or the shape list is empty.
            isdroptarget = false;

            var slide = ProjectProvider.CurrentSlide;
            if (slide != null)
            {

                IReadOnlyList<IShape> shapes = FormatterContext.Shapes;

                if(shapes.Count > 0)
                {
                    int dropTargetCount = 0;

                    IShape firstShape = shapes[0];

                    foreach (IShape shape in shapes)
                    {
                        bool isDropTarget = false;
                        // A shape counts as a drop target when a trigger on any shape of the first
                        // shape's slide names its Guid as a drop target; the scan stops at the
                        // first match.
                        foreach(IShape s in firstShape.Slide.Shapes)
                        {
                            if(s.Triggers.Any(trig => trig.IsDropTarget(shape.Guid)))
                            {
                                isDropTarget = true;
                            }
                            if (isDropTarget)
                                break;
                        }

                        if(!isDropTarget)
                        {
                            // Without a matching trigger, the shape's own slide decides whether
                            // the shape is a drop target.
                            isDropTarget = shape.Slide.IsDropTarget(shape);
                        }
                        if (isDropTarget)
                        {
                            ++dropTargetCount;
                        }

                    }

                    // For example, three shapes with two drop targets give false, and three out of
                    // three give true.
                    isdroptarget = dropTargetCount == shapes.Count;


                    // Called after isdroptarget is set, so overrides can rely on IsDropTarget.
                    DoUpdate(shapes);
                }
            }
        }

        /// <summary>
		/// Performs the update for each shape and sets enabled and checked properties according to overall state.
		/// </summary>
		protected virtual void DoUpdate(IReadOnlyList<IShape> shapes)
        {

        }

		/// <summary>
		/// Performs the execute for each shape.
		/// </summary>
		protected virtual void DoExecute(IShape shape)
		{

		}

	}
}
