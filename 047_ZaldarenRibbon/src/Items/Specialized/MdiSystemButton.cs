using System;
using System.Windows.Forms;

using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items.Menuing;

using Menu = Zaldaren.Ribbon.Items.Menuing.Menu;
using MenuItem = Zaldaren.Ribbon.Items.Menuing.MenuItem;

namespace Zaldaren.Ribbon.Items.Specialized
{
	/// <summary>
	/// Represents control's system menu button, used by <see cref="MdiSystemMenu"/>.
	/// </summary>
	internal class MdiSystemButton
		: Button
	{
		private Form form;

		/// <summary>
		/// Creates new instance of <see cref="MdiSystemButton"/> class.
		/// </summary>
		public MdiSystemButton()
		{
			DropDownStyle = DropDownStyle.None;
		}

		/// <inheritdoc/>
		protected internal sealed override Type ShortcutBindingType
		{
			// Returning null keeps this button out of shortcut binding.
			get { return null; }
		}

		/// <summary>
		/// Produces root popup (menu) for a specified form. 
		/// </summary>
		/// <param name="form">Form for which to produce popup.</param>
		/// <returns>Popup, representing a system menu.</returns>
		/// <remarks>
		/// Popup may be parented in some ribbon definition stored in some
		/// <see cref="Ribbon"/>.
		/// </remarks>
		public static ContextPopup CreateSystemPopup(Form form)
		{
			var popup = new ContextPopup { Tag = form };
			var rootMenu = new Menu();
			popup.Items.Add(rootMenu);

			// Populate popup's menu container:
			MenuItem restoreItem, moveItem, sizeItem, minimizeItem, maximizeItem, closeItem;
			rootMenu.Items.AddRange(new[]
			{
				restoreItem = new SystemMenuItem(SystemMenuItemType.Restore, SandRibbonLanguage.MenuRestoreText),
				moveItem = new SystemMenuItem(SystemMenuItemType.Move, SandRibbonLanguage.MenuMoveText),
				sizeItem = new SystemMenuItem(SystemMenuItemType.Size, SandRibbonLanguage.MenuSizeText),
				minimizeItem = new SystemMenuItem(SystemMenuItemType.Minimize, SandRibbonLanguage.MenuMinimizeText),
				maximizeItem = new SystemMenuItem(SystemMenuItemType.Maximize, SandRibbonLanguage.MenuMaximizeText),
				closeItem = new SystemMenuItem(SystemMenuItemType.Close, SandRibbonLanguage.MenuCloseText),
			});

			// Set corresponding options' Enabled property:
			restoreItem.Enabled = form.WindowState != FormWindowState.Normal;
			moveItem.Enabled = form.WindowState == FormWindowState.Normal;
			sizeItem.Enabled = form.WindowState == FormWindowState.Normal;
			// Minimize and maximize are offered only when the form shows that box and is not
			// already in that state.
			minimizeItem.Enabled = form.MinimizeBox && form.WindowState != FormWindowState.Minimized;
			maximizeItem.Enabled = form.MaximizeBox && form.WindowState != FormWindowState.Maximized;
			closeItem.Enabled = form.ControlBox;

			// Put Close in a group of its own:
			closeItem.GroupName = "close";

			return popup;
		}
		/// <inheritdoc/>
		protected internal override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (e.Button == MouseButtons.Left)
			{
				// The popup is built fresh on each left press and disposed once the dropdown
				// returns, so the enabled states always reflect the form's current window state.
				using (Popup popup = CreateSystemPopup(Form))
				{
					PopupWidget = popup;
					OnActivateDropdown(false);
					PopupWidget = null;
				}
			}
		}
		/// <summary>
		/// Gets and sets form for which system menu should work.
		/// </summary>		
		public Form Form
		{
			get { return form; }
			set
			{
				if (value != form)
				{
					form = value;
				}
			}
		}
		#region Nested System Menu Item

		private class SystemMenuItem
			: MenuItem
		{
			/// <summary>
			/// System command codes passed through as the message parameter for the interactive
			/// move and size modes.
			/// </summary>
			private const int ScMove = 0xF010;
			private const int ScSize = 0xF000;

			private SystemMenuItemType type;
			public SystemMenuItem(SystemMenuItemType type, string text)
				: base(text)
			{
				this.type = type;
			}

			#region Overrides

			/// <summary>
			/// The target form is read from the popup's Tag, which CreateSystemPopup sets; an item
			/// used outside such a popup has no form to act on.
			/// </summary>
			protected override bool OnActivate(ActivateEventArgs e)
			{
				var form = (Form)GetPopupWidget().Tag;
				switch (type)
				{
					case SystemMenuItemType.Restore:
						form.WindowState = FormWindowState.Normal;
						break;
					case SystemMenuItemType.Move:
						RibbonForm.SendSystemMessage(form, (IntPtr)ScMove);
						break;
					case SystemMenuItemType.Size:
						RibbonForm.SendSystemMessage(form, (IntPtr)ScSize);
						break;
					case SystemMenuItemType.Minimize:
						RibbonForm.SendMinimizeMessage(form);
						break;
					case SystemMenuItemType.Maximize:
						RibbonForm.SendMaximizeMessage(form);
						break;
					case SystemMenuItemType.Close:
						RibbonForm.SendCloseMessage(form);
						break;
				}
				return base.OnActivate(e);
			}

			#endregion
		}

		#endregion

		#region Nested Types

		private enum SystemMenuItemType
		{
			Restore,
			Move,
			Size,
			Minimize,
			Maximize,
			Close
		}

		#endregion
	}
}
