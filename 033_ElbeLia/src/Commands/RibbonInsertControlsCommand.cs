using Zaldaren.Design;
using Zaldaren.Design.Commands;
using static Zaldaren.Instances;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands
{
	/// <summary>
	/// Base for ribbon commands that only open a popup of insertable controls; subclasses supply
	/// the popup.
	/// </summary>
	public abstract class RibbonInsertControlsCommand : BaseCommand, IRibbonPopupCommand
	{
		protected abstract RibbonPopup BuildPopupInstance();

	    protected RibbonInsertControlsCommand()
		{
			Visible = true;
			Enabled = false;
			Events = ProjectEvent.ViewChanged;
            // This assignment replaces the one above, so both view changes and project loads
            // trigger an update.
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged;
		}


		private RibbonPopup popup;
		public IRibbonPopup Popup
		{
			// The popup is built on first access and kept until disposal.
			get { return popup ?? (popup = BuildPopupInstance()); }
		}

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
			Visible = true;

            // Inserting is disabled while a shape state is being edited, and otherwise follows
            // whether a slide is being edited.
            if (ProjectProvider.CurrentSlideBase is Design.IShapeState)
            {
                Enabled = false;
            }
            else
            {
                Enabled = EditingSlide;
            }
        }




		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// The base is disposed first; the cached popup is then released and cleared, so
			// disposing twice does not release it again.
			if (disposing && popup != null)
			{
				popup.Dispose();
				popup = null;
			}
		}
	}
}
