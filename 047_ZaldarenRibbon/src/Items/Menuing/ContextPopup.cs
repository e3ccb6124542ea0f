/*
 * A popup whose ribbon manager is assigned explicitly instead of being looked up. When that
 * manager has an owner form, the font and right-to-left state come from the form, and accelerator
 * updates go through the manager; otherwise the Popup defaults apply. Changing Manager unregisters
 * the popup from the old manager and registers it with the new one, and disposing clears it.
 */
using System.ComponentModel;
using System.Drawing;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Items.Menuing
{
	/// <summary>
	/// Represents a shortcut menu.
	/// </summary>
	[Designer(typeof(ContextPopupDesigner))]
	[ToolboxItem(true)]
	[DesignTimeVisible(true)]
	[ToolboxBitmap(typeof (ContextPopup), "ContextPopup.png")]
	public class ContextPopup : Popup
	{
		private RibbonManager manager;

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				this.Manager = null;

			base.Dispose(disposing);
		}

		internal override void UpdateAcceleratorTable()
		{
			if (this.Manager != null)
				this.Manager.UpdateAcceleratorTable();
		}

		internal override Font GetDefaultFont()
		{
			if (this.Manager != null && this.Manager.OwnerForm != null)
				return this.Manager.OwnerForm.Font;
			else
				return base.GetDefaultFont();
		}

		internal override RibbonManager FindManager()
		{
			// Returns only the assigned manager, which may be null.
			return this.Manager;
		}

		public override bool RightToLeft
		{
			get
			{
				if (this.Manager != null && this.Manager.OwnerForm != null)
					return this.Manager.OwnerForm.RightToLeft == System.Windows.Forms.RightToLeft.Yes;
				else
					return base.RightToLeft;
			}
		}

		[Category("Behavior")]
		[DefaultValue(null)]
		[Description("The manager responsible for the popup.")]
		public RibbonManager Manager
		{
			get { return this.manager; }
			set
			{
				// Assigning the same manager again does nothing, so it is never registered twice.
				if (value != this.manager)
				{
					if (this.manager != null)
						this.manager.UnregisterContextPopup(this);

					this.manager = value;

					if (this.manager != null)
						this.manager.RegisterContextPopup(this);
				}
			}
		}
	}
}
