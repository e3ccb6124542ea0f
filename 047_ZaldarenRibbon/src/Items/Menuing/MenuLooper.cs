using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon.Controls;

namespace Zaldaren.Ribbon.Items.Menuing
{
	/// <summary>
	/// Runs the modal loop of an open popup: shows it, pumps messages until an item is picked or
	/// the menu is cancelled (Escape, a click outside every open popup, the popup closing), then
	/// hides every popup it opened. Widgets talk to the loop through
	/// <see cref="MenuLoopController.ActiveLooper"/> by setting <see cref="PickupCommand"/>.
	/// </summary>
	internal sealed class MenuLooper : IDisposable, IMessageFilter
	{
		private const int WM_KEYDOWN = 0x0100;
		private const int WM_LBUTTONDOWN = 0x0201;
		private const int WM_RBUTTONDOWN = 0x0204;
		private const int WM_MBUTTONDOWN = 0x0207;
		private const int WM_NCLBUTTONDOWN = 0x00A1;

		private readonly Popup popup;
		private readonly Control control;
		private readonly bool keyboard;
		private readonly Point justifyPosition;
		private readonly bool justifyPositionSpecified;
		private readonly MenuItem subMenu;
		private readonly List<Popup> openPopups = new List<Popup>();
		private MenuCommand pickupCommand;
		private WidgetBase focusedWidget;
		private bool quickHide;
		private bool filterAdded;

		public MenuLooper(Popup popup, Control control, bool keyboard, Point justifyPosition,
			bool justifyPositionSpecified, MenuItem subMenu)
		{
			this.popup = popup;
			this.control = control;
			this.keyboard = keyboard;
			this.justifyPosition = justifyPosition;
			this.justifyPositionSpecified = justifyPositionSpecified;
			this.subMenu = subMenu;
		}

		/// <summary>The manager of the control the menu was opened from.</summary>
		public RibbonManager Manager { get; set; }

		/// <summary>When set, the popups close without their hide animation.</summary>
		public bool QuickHide
		{
			get { return quickHide; }
			set { quickHide = value; }
		}

		/// <summary>The command the loop carries out next: run an item, show a popup, or cancel.</summary>
		public MenuCommand PickupCommand
		{
			get { return pickupCommand; }
			set { pickupCommand = value; }
		}

		/// <summary>The widget the keyboard is on.</summary>
		public WidgetBase FocusedWidget
		{
			get { return focusedWidget; }
			set
			{
				if (focusedWidget == value)
					return;
				if (focusedWidget != null)
					focusedWidget.SetHot(false, HotStateChangeType.Keyboard);
				focusedWidget = value;
				if (focusedWidget != null && !focusedWidget.Hot)
					focusedWidget.SetHot(true, HotStateChangeType.Keyboard);
			}
		}

		/// <summary>
		/// Shows the popup and pumps messages until the loop ends; returns the picked widget, or
		/// null when the menu was cancelled.
		/// </summary>
		public WidgetBase RunModalMenuLoop()
		{
			Form ownerForm = control.FindForm();
			Screen screen = Screen.FromControl(control);
			BeforePopupEventArgs args = new BeforePopupEventArgs(control, keyboard, justifyPosition);
			popup.OnBeforePopup(args);
			if (args.Cancel || !popup.HasVisibleItems)
				return null;

			PopupAnimation animation = keyboard || quickHide ? PopupAnimation.None : popup.PopupAnimation;
			if (justifyPositionSpecified)
				popup.ShowJustified(ownerForm, screen, keyboard, animation, args.JustifyPosition);
			else
				popup.ShowJustified(ownerForm, screen, keyboard, animation);
			openPopups.Add(popup);

			if (subMenu != null)
				OpenSubMenu(((IPopupWidgetHost)subMenu).PopupWidget);

			Application.AddMessageFilter(this);
			filterAdded = true;

			WidgetBase result = null;
			while (true)
			{
				MenuCommand command = pickupCommand;
				pickupCommand = null;
				if (command != null)
				{
					if (command.Type == MenuCommandType.Execute)
					{
						result = command.Item;
						break;
					}
					if (command.Type == MenuCommandType.Cancel)
						break;
					if (command.Type == MenuCommandType.Show && command.Popup != null)
						OpenSubMenu(command.Popup);
				}

				if (!popup.PopupVisible)
					break;

				Application.DoEvents();
				if (pickupCommand == null)
					System.Threading.Thread.Sleep(10);
			}

			return result;
		}

		/// <summary>Opens a sub-menu popup on top of the open ones.</summary>
		public void OpenSubMenu(Popup subPopup)
		{
			if (subPopup == null || subPopup.PopupVisible || !subPopup.HasVisibleItems)
				return;

			// A sub-menu replaces any sibling sub-menu opened from the same popup.
			for (int i = openPopups.Count - 1; i > 0; i--)
			{
				if (openPopups[i] == subPopup.PopupHost?.GetPopupWidget())
					break;
				openPopups[i].HidePopup();
				openPopups.RemoveAt(i);
			}

			subPopup.ShowJustified(control.FindForm(), Screen.FromControl(control), keyboard, PopupAnimation.None);
			openPopups.Add(subPopup);
		}

		public bool PreFilterMessage(ref Message m)
		{
			switch (m.Msg)
			{
				case WM_KEYDOWN:
					if ((Keys)(int)m.WParam == Keys.Escape)
					{
						pickupCommand = new CancelMenuCommand();
						return true;
					}
					break;
				case WM_LBUTTONDOWN:
				case WM_RBUTTONDOWN:
				case WM_MBUTTONDOWN:
				case WM_NCLBUTTONDOWN:
					if (!IsInOpenPopup(Control.MousePosition))
					{
						pickupCommand = new CancelMenuCommand(true);
					}
					break;
			}
			return false;
		}

		private bool IsInOpenPopup(Point screenPoint)
		{
			foreach (Popup open in openPopups)
			{
				if (open.PopupVisible && open.HostControl != null
					&& open.HostControl.RectangleToScreen(open.HostControl.ClientRectangle).Contains(screenPoint))
					return true;
			}
			return false;
		}

		public void Dispose()
		{
			if (filterAdded)
			{
				Application.RemoveMessageFilter(this);
				filterAdded = false;
			}

			FocusedWidget = null;
			for (int i = openPopups.Count - 1; i >= 0; i--)
			{
				openPopups[i].HidePopup();
			}
			openPopups.Clear();
		}
	}
}
