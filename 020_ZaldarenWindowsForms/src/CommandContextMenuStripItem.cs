/*
 * Menu item bound to an optional command. It takes its shortcut from the command when it is built.
 * On Update it refreshes its enabled, checked, text and visible state from the command, and it
 * runs the command on click.
 */
namespace Zaldaren.Windows.Forms
{
	using System;
	using System.Drawing;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;
	using Metro;

	public sealed class CommandContextMenuStripItem :ToolStripMenuItem
	{
		public ICommand Command { get; }

		private Image image;

		public override Image Image
		{
			get
			{
				// A command's image wins over one set directly; the stored image is used only when
				// there is no command or the command has none.
				return Command?.Image ?? image;
			}
			set
			{
				image?.Dispose();
				image = value;
			}
		}

		public CommandContextMenuStripItem(ICommand command)
		{
			Command = command;
			Font = MetroRenderer.CreateMenuItemFont();
			ShortcutKeys = (Keys)(Command?.Shortcut ?? 0);
			ShowShortcutKeys = false;
		}

		public CommandContextMenuStripItem() : this((ICommand)null) { }

		public CommandContextMenuStripItem(EventHandler clickHandler) : this()
		{
			Click += clickHandler;
		}
		
		public CommandContextMenuStripItem(Action clickHandler) : this((_, _) => clickHandler()) { }

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);

			if (!disposing)
				return;

			image?.Dispose();
			image = null;
		}

		public void Update()
		{
			if (Command == null)
				return;

			Command.Update(this);

			Enabled = Command.Enabled;
			Checked = Command.Checked;
			// Tabs and line breaks are stripped so the label stays on one line.
			Text = Regex.Replace(Command.GetText(this), @"\t|\r|\n", "");
			Visible = Command.GetVisible(this);
		}

		protected override void OnClick(EventArgs e)
		{
			Command?.Call(this);

			base.OnClick(e);
		}
	}
}
