/*
 * Checkbox command that shows and sets whether the current layout displays its title placeholder.
 * It is enabled only in master view with a layout selected, and its check state mirrors the
 * layout's ShowTitle; changing the check writes the value back to that layout. Besides slide
 * changes, it listens to project-wide shape add and remove events and refreshes itself when a
 * title placeholder is added to or removed from a layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.Commands.Ribbon
{
    using Resources = Zaldaren.Design.Properties.Resources;
	public sealed class RibbonShowTitleCommand : BaseCommand
	{
		internal RibbonShowTitleCommand()
		{
			Enabled = true;
			Visible = true;
			Events = ProjectEvent.CurrentSlideChanged;
            QuickAccessKey = "E";

            ProjectFile.ShapeAdded += ProjectFile_ShapeAdded;
            ProjectFile.ShapeRemoved += ProjectFile_ShapeRemoved;
		}

        public override string Text => Resources.Title;

        public override string ToolTipTitle => Resources.PlaceHolderTitleToolTipTitle;

        void ProjectFile_ShapeAdded(object sender, ShapeEventArgs e)
        {
            UpdateIfNeeded(e);
        }

        void ProjectFile_ShapeRemoved(object sender, ShapeEventArgs e)
        {
            UpdateIfNeeded(e);
        }

        private void UpdateIfNeeded(ShapeEventArgs e)
        {
            IReadOnlyList<IShape> shapes = e.Shapes;

            // Only the first shape's slide is tested, so a batch counts as belonging to a layout
            // when its first shape does; a null or empty list is ignored.
            if (shapes == null || shapes.Count == 0 || !(shapes[0].Slide is ILayout))
            {
                return;
            }

            bool isTitle = shapes.Any(shape => shape.PlaceholderType == PlaceholderType.Title);

            if (isTitle)
            {
                Update();
            }
        }

	    protected override void OnExecute(params object[] values)
		{
		}

        protected override void OnCheckChanged(EventArgs e)
        {
            // The same master-view and layout test as OnUpdate guards the write, so a check change
            // outside that state leaves every layout untouched.
            if (View == (int)Views.Master && ProjectProvider.CurrentSlide is ILayout)
            {
                (ProjectProvider.CurrentSlide as ILayout).ShowTitle = this.Checked;
            }
        }

        protected override void OnUpdate()
        {
            Enabled = View == (int)Views.Master && ProjectProvider.CurrentSlide is ILayout;
            Visible = true;

            ILayout layout = ProjectProvider.CurrentSlide as ILayout;

            if (layout != null)
            {
                // Checked is tied to Enabled, so outside master view the box reads unchecked even
                // when the layout does show its title.
                Checked = Enabled && layout.ShowTitle;
            }
            else
            {
                Checked = false;
            }
        }
	}
}
