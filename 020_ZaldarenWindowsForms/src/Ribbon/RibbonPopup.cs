/*
 * Adds ribbon-specific behavior to Popup. It turns off show and hide animation, and it exposes
 * HidePopup through IRibbonPopup. When the popup is added to or removed from its host, it sets or
 * clears PopUpOpen on the CustomRibbon that owns its tab.
 */
namespace Zaldaren.Windows.Forms.Ribbon
{
	using Zaldaren.Ribbon;
	using Zaldaren.Ribbon.Controls;
	using Zaldaren.Ribbon.Items;
	using Zaldaren.Ribbon.Items.Containers;
	using Zaldaren.Ribbon.Items.Menuing;
	using Zaldaren.Ribbon.Rendering;
	using Zaldaren.Runtime.InteropServices;

	public class RibbonPopup : Popup, IRibbonPopup
	{
		/// <summary>
		/// Gets the outer host of this QMenu
		/// </summary>
		public WidgetBase Host => PopupHost;

		/// <summary>
		/// Gets the instance of the underlying ribbon or null if not found
		/// </summary>
		private CustomRibbon Ribbon
		{
			// Walks up the parents of PopupHost to the first one hosted in a RibbonTab. It returns
			// null when there is no host, no such ancestor, or a ribbon that is not a
			// CustomRibbon.
			get
			{
				if (PopupHost != null)
				{
					for (ParentWidgetBase parent = PopupHost.ParentItem; parent != null; parent = parent.ParentItem)
					{
						if (parent.HostControl is RibbonTab)
						{
							return (parent.HostControl as RibbonTab).Ribbon as CustomRibbon;
						}
					}
				}
				return null;
			}
		}

		protected override void OnAddedToHost(SandRibbonControlBase hostControl)
		{
			base.OnAddedToHost(hostControl);
			// The ribbon is looked up after base setup, and the flag is only set when a
			// CustomRibbon is found.
			CustomRibbon ribbon = Ribbon;
			if (ribbon != null)
			{
				ribbon.PopUpOpen = true;
			}
		}

		protected override void OnRemovedFromHost(SandRibbonControlBase hostControl)
		{
			base.OnRemovedFromHost(hostControl);
			CustomRibbon ribbon = Ribbon;
			if (ribbon != null)
			{
				ribbon.PopUpOpen = false;
			}
		}

		public void OnActivatePopup(bool keyboard)
		{
			// Raises the before-popup step with no item, passing along whether the popup was
			// opened from the keyboard.
			OnBeforePopup(new BeforePopupEventArgs(null, keyboard));
		}

		protected override void DrawBackground(RenderingContext context)
		{
			// When the popup floats in its own window, the window region is reset to that window's
			// client rectangle on every background draw.
			if (HostControl is FloatingHostControl h)
			{
				PopupWindow window = h.PopupWindow;
				using (System.Drawing.Region region = new System.Drawing.Region(window.ClientRectangle))
				{
					user32.SetWindowRgn(window.Handle, region.GetHrgn(context.Graphics), false);
				}
			}
			base.DrawBackground(context);
		}

		public RibbonPopup()
		{
			PopupAnimation = PopupAnimation.None;
			HideAnimation = PopupAnimation.None;
		}

		#region IRibbonPopup Members

		void IRibbonPopup.HidePopup()
		{
			HidePopup();
		}

		#endregion
	}
}
