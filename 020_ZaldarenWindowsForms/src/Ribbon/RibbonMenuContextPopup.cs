/*
 * Builds a context popup that holds a single RibbonMenu and fills it with RibbonMenuItem entries.
 * The entries come from plain text with activate handlers, from command names, or from ICommand
 * instances. Each time the popup is about to open, every command-backed item is refreshed from its
 * command. Static helpers can also nest a list of commands as a submenu under an existing item.
 */
namespace Zaldaren.Windows.Forms.Ribbon
{
	using System;
	using System.Collections.Generic;
	using Zaldaren.Ribbon;
	using Zaldaren.Ribbon.Items.Containers;
	using Zaldaren.Ribbon.Items.Menuing;

	public class RibbonMenuContextPopup : RibbonContextPopup
	{
		/// <summary>
		/// Must run before any AddItem or AddCommands call, because every one of those adds to
		/// Menu.
		/// </summary>
		private void InitializeComponent()
		{
			Menu = new RibbonMenu();
			Items.Add(Menu);
		}

		public RibbonMenu Menu { get; private set; }

		/// <summary>
		/// The refresh runs after the base handler on every popup, so enabled, visible, text and
		/// checked state are re-read from the commands each time the menu opens.
		/// </summary>
		protected internal override void OnBeforePopup(BeforePopupEventArgs e)
		{
			base.OnBeforePopup(e);
			Menu.RefreshItems();
		}

		public RibbonMenuItem AddItem(string text, bool isEnabled,
			System.Drawing.Image image, EventHandler activateEvent)
		{
			RibbonMenuItem menuItem = new RibbonMenuItem(text);
			menuItem.Activate += activateEvent;
			menuItem.Enabled = isEnabled;
			menuItem.Image = image;

			Menu.Items.Add(menuItem);
			return menuItem;
		}

		protected RibbonMenuItem AddItem(string text, bool isEnabled,
			EventHandler activateEvent)
		{
			RibbonMenuItem menuItem = new RibbonMenuItem(text);
			menuItem.Activate += activateEvent;
			menuItem.Enabled = isEnabled;

			Menu.Items.Add(menuItem);
			return menuItem;
		}

		protected RibbonMenuItem AddItem(string text, string groupName, EventHandler activateEvent)
		{
			RibbonMenuItem menuItem = new RibbonMenuItem(text);
			menuItem.Activate += activateEvent;
			menuItem.GroupName = groupName;

			Menu.Items.Add(menuItem);
			return menuItem;
		}

		/// <summary>
		/// Delegates with live preview turned off; a call without a group name uses an empty
		/// string.
		/// </summary>
		protected RibbonMenuItem AddItem(string commandName, string groupName = "")
		{
			return AddItem(commandName, groupName, false);
		}

		protected RibbonMenuItem AddItem(string commandName, string groupName, bool livePreview)
		{
			// The command is resolved by name through Instances.UICommands at the moment the item
			// is added, not when it is shown.
			RibbonMenuItem menuItem = new RibbonMenuItem(Instances.UICommands.GetCommand(commandName), groupName, livePreview);
			Menu.Items.Add(menuItem);
			return menuItem;
		}

		protected RibbonMenuItem AddItem(ICommand command, string groupName = "", bool livePreview = false)
		{
			RibbonMenuItem menuItem = new RibbonMenuItem(command, groupName, livePreview);
			Menu.Items.Add(menuItem);
			return menuItem;
		}

		public RibbonMenuContextPopup()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Menu is disposed only on explicit disposal and then cleared, so the null check keeps a
		/// second Dispose call from touching it again.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (disposing && Menu != null)
			{
				Menu.Dispose();
				Menu = null;
			}
		}

		#region ProtectedHelper

		/// <summary>
		/// An empty list returns early, so no empty submenu is attached. Otherwise all commands go
		/// into one new RibbonMenu added as a child of the parent item, each with an empty group
		/// name and no live preview.
		/// </summary>
		protected static void AddSubCommands(RibbonMenuItem parentMenuItem,
			IReadOnlyList<ICommand> subCommands)
		{
			if (subCommands.Count == 0)
			{
				return;
			}

			RibbonMenu menu = new RibbonMenu();
			foreach (ICommand command in subCommands)
			{
				menu.Items.Add(new RibbonMenuItem(command, "", false));
			}
			parentMenuItem.Items.Add(menu);
		}

		/// <summary>
		/// Same as the list overload, except that each tuple's second value becomes the item's
		/// group name.
		/// </summary>
		protected static void AddSubCommands(RibbonMenuItem parentMenuItem,
			IReadOnlyList<Tuple<ICommand, string>> subCommands)
		{
			if (subCommands.Count == 0)
			{
				return;
			}

			RibbonMenu menu = new RibbonMenu();
			foreach (var pair in subCommands)
			{
				menu.Items.Add(new RibbonMenuItem(pair.Item1, pair.Item2, false));
			}
			parentMenuItem.Items.Add(menu);
		}

		/// <summary>
		/// Unlike AddSubCommands, these items go straight into the top-level Menu rather than into
		/// a nested menu.
		/// </summary>
		protected void AddCommands(IReadOnlyList<ICommand> subCommands)
		{
			if (subCommands.Count == 0)
			{
				return;
			}

			foreach (ICommand command in subCommands)
			{
				Menu.Items.Add(new RibbonMenuItem(command, "", false));
			}
		}

		protected void AddCommands(IReadOnlyList<Tuple<ICommand, string>> subCommands)
		{
			if (subCommands.Count == 0)
			{
				return;
			}

			foreach (var pair in subCommands)
			{
				Menu.Items.Add(new RibbonMenuItem(pair.Item1, pair.Item2, false));
			}
		}
		#endregion
	}
}
