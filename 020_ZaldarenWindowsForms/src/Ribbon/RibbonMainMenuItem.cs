namespace Zaldaren.Windows.Forms.Ribbon
{
	using Zaldaren.Ribbon;
	using Zaldaren.Ribbon.Controls;
	using Zaldaren.Ribbon.Items;
	using Zaldaren.Ribbon.Items.Menuing;
	using Zaldaren.Ribbon.Rendering;
	using Zaldaren.Ribbon.ToolTips;
	using Zaldaren.Windows.Forms.Metro;
	using System.ComponentModel;
	using System.Drawing;

	/// <summary>
	/// Main-menu item whose image, text, enabled, visible and checked state follow an ICommand;
	/// activating the item executes that command.
	/// </summary>
	public sealed class RibbonMainMenuItem : MainMenuItem, ICommandControl
	{
		#region Fields/Properties - Command
		/// <summary>
		/// The internal <see cref="Command"/> instance.
		/// </summary>
		private ICommand _command;

		/// <summary>
		/// The new <see cref="ICommand"/> command class that 
		/// encapsulates the underlying
		/// Image/Text/Whether or not this control is
		/// visible/enabled. 
		/// </summary>
		[Browsable(false)]
		public ICommand Command
		{
			get => _command;
			set
			{
				// Reassigning the same command is a no-op, so the handler is never subscribed
				// twice.
				if (!ReferenceEquals(_command, value))
				{
					if (_command != null)
					{
						_command.Updated -= command_Updated;
					}

					_command = value;

					if (_command != null)
					{
						_command.Updated += command_Updated;
						// Pull the command's current state at once so the item does not wait for
						// the next Updated event.
						command_Updated(_command, new CommandEventArgs(_command));
					}
				}
			}
		}
		#endregion

		public RibbonMainMenuItem(ICommand command) : this()
		{
			Command = command;
		}

		public RibbonMainMenuItem()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			Stretch = true;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Setting Command to null unsubscribes from Updated, so the command no longer holds a
			// reference to this disposed item.
			Command = null;
		}

		protected override void OnAddedToHost(SandRibbonControlBase hostControl)
		{
			if (_command != null)
			{
				// Refresh the command when the item joins a host so its state is current before
				// first display.
				_command.Update();
			}
			base.OnAddedToHost(hostControl);
		}

		protected override bool OnActivate(ActivateEventArgs e)
		{
			if (Command != null)
			{
				Command.Execute(this);
			}
			return base.OnActivate(e);
		}

		public override SuperToolTip ToolTip
		{
			get
			{
				// Read the underlying superTooltip.
				SuperToolTip toolTip = base.ToolTip;

				// If the command signals a tooltip exists but the Tooltip isn't instantiated, do so now.
				if (toolTip == null && _command != null &&
					!string.IsNullOrEmpty(_command.GetTooltip(this)))
				{

					toolTip = new SuperToolTip(string.Empty);
					base.ToolTip = toolTip;
				}

				// The tooltip text is re-read from the command on every get, so later changes to
				// the command show up without rebuilding the tooltip.
				if (toolTip != null && _command != null &&
					!string.IsNullOrEmpty(_command.GetTooltip(this)))
				{
					// Use the command tooltip as the preferred source of the Tooltip.
					string tooltip = _command.GetTooltip(this);
					// Split at most once: "Name|Line one|Line two" gives feature name "Name" and
					// description "Line one|Line two".
					string[] split = tooltip.Split(new char[] { '|' }, 2);

					// If the tooltip has | then there's a second paragraph.
					if (split.Length > 1)
					{
						toolTip.FeatureName = SuperToolTipHelper.IndentFeatureName(split[0]);
						toolTip.Description = split[1];
					}
					else
					{
						toolTip.FeatureName = SuperToolTipHelper.IndentFeatureName(tooltip);
						toolTip.Description = string.Empty;
					}

					// Whether the help (F1) line is shown follows the command setting.
					toolTip.ShowHelp = _command.ShowF1;
				}
				return toolTip;
			}
			set => base.ToolTip = value;
		}

		/// <summary>
		/// Update the user interface settings with the <see cref="ICommand"/> instance.
		/// </summary>
		/// <paramref name="command"/>The <see cref="ICommand"/>to use as a source.
		/// </paramref>
		private void Update(ICommand command)
		{
			if (command == null)
			{
				throw new System.ArgumentNullException(nameof(command));
			}

			Image image = command.Image;

			// Using "!ReferenceEquals(Image, image)" isn't correct.
			// There will be images/cursors with different references.
			if (Image != image)
			{
				// Force Images to be unloaded.
				Image = null;
				Image = image;
			}

			Enabled = command.Enabled;
			Visible = command.Visible;

			Text = command.Text;
			Checked = command.Checked;
		}

		private void command_Updated(object sender, CommandEventArgs e)
		{
			Update(e.Command);
		}

		protected override WidgetEdges DefaultPadding => MetroTheme.RibbonMenuDrawingDefaults.MainMenuDefaultPadding;
		protected override WidgetEdges DefaultMargin => MetroTheme.RibbonMenuDrawingDefaults.MainMenuDefaultMargin;

		/// <summary>
		/// Separators are drawn only when the theme asks for them.
		/// </summary>
		protected override void DrawSeparator(RenderingContext context, System.Drawing.Rectangle bounds)
		{
			if (MetroTheme.RibbonMenuDrawingDefaults.DrawSeparators)
			{
				base.DrawSeparator(context, bounds);
			}
		}
	}
}
