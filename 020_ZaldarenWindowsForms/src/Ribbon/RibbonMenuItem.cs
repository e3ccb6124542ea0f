namespace Zaldaren.Windows.Forms.Ribbon
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Text;
	using Zaldaren.Drawing;
	using Zaldaren.Ribbon;
	using Zaldaren.Ribbon.Controls;
	using Zaldaren.Ribbon.Items;
	using Zaldaren.Ribbon.Items.Menuing;
	using Zaldaren.Ribbon.Rendering;
	using Zaldaren.Ribbon.ToolTips;
	using Zaldaren.Runtime.InteropServices;
	using static Zaldaren.Windows.Forms.Ribbon.SuperToolTipHelper;

	/// <summary>
	/// Menu item bound to an ICommand, with word-wrapped tooltips and an optional feature badge
	/// drawn after the text.
	/// </summary>
	public class RibbonMenuItem : MenuItem, ICommandControl
	{
		/// <summary>
		/// Pixel width used to wrap single-part tooltip names; two-part tooltips are not wrapped.
		/// </summary>
		private const int WrapWidth = 180;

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

				if (toolTip != null && _command != null &&
					!string.IsNullOrEmpty(_command.GetTooltip(this)))
				{
					// Use the command tooltip as the preferred source of the Tooltip.
					string tooltip = _command.GetTooltip(this);
					// Split at most once: "Name|More|Text" gives feature name "Name" and
					// description "More|Text".
					string[] split = tooltip.Split(new char[] { '|' }, 2);

					// If the tooltip has | then there's a second paragraph.
					if (split.Length > 1)
					{
						toolTip.FeatureName = IndentFeatureName(split[0]);
						toolTip.Description = split[1];
					}
					else
					{
						// Only a name-only tooltip is wrapped, at WrapWidth pixels in the item's
						// font.
						toolTip.FeatureName = WordWrap(IndentFeatureName(tooltip), Font, WrapWidth);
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
		protected virtual void Update(ICommand command)
		{
			if (command == null)
			{
				throw new ArgumentNullException(nameof(command));
			}

			Image image = command.GetImage(this);

			// Using "!ReferenceEquals(Image, image)" isn't correct.
			// There will be images/cursors with different references.
			if (Image != image)
			{
				// Force Images to be unloaded.
				Image = null;
				Image = image;
			}

			// These properties don't require any special processing or animation.
			Enabled = command.Enabled;
			Visible = command.GetVisible(this);
			Text = command.MenuTitle;
			AccessibleName = command.AccessibleName;
			Checked = command.Checked;
		}

		private void command_Updated(object sender, CommandEventArgs e)
		{
			Update(e.Command);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Setting Command to null unsubscribes from Updated, so the command no longer holds a
			// reference to this disposed item.
			Command = null;
		}

		public bool LivePreview { get; set; }

		/// <summary>
		/// Badge font size and pixel offset of the badge from the end of the measured text.
		/// </summary>
		private readonly int fontSize = 10;
		private readonly int badgeXOffset = 10;
		private readonly int badgeYOffset = -1;

		protected override void DrawText(RenderingContext context, Rectangle bounds,
			string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
		{
			// Show the mnemonic underline instead of hiding it until Alt is pressed.
			textFormat.StringFormat.HotkeyPrefix = HotkeyPrefix.Show;
			context.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
			base.DrawText(context, bounds, text, font, textFormat, state, color);

			if (Command?.BadgeType != null)
			{
				// Text Size
				context.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
				Size textSize = gdi32.CalcTextSize(context.Graphics, text, font);
				Point point = new Point(
					bounds.X + textSize.Width + badgeXOffset,
					bounds.Y + badgeYOffset
					);

				FeatureBadge.PaintAtFontSize(context.Graphics, point, fontSize, Command.BadgeType.Value);
			}
		}

		/// <summary>
		/// Calculates the text bounds using the supplied graphics, font and text.
		/// </summary>
		/// <param name="graphics">The graphics to measure the text with.</param>
		/// <param name="text">The text to measure.</param>
		/// <param name="font">The font to measure the text with.</param>
		/// <param name="textFormat">The text format properties.</param>
		/// <returns>
		/// The size of the text if it were to be painted with the supplied
		/// font and graphics context, widened by the feature badge where
		/// the command has one.</returns>
		protected override Size MeasureText(Graphics graphics, string text, Font font, TextFormattingInformation textFormat)
		{
			if (text.Length > 0)
			{
				Size textSize = gdi32.CalcTextSize(graphics, text, font);

				if (Command?.BadgeType != null)
				{
					// Widen the text by the badge width so layout makes room; MeasureText and
					// DrawText must agree on fontSize.
					textSize.Width = textSize.Width + badgeXOffset + FeatureBadge.SizeForFontSize(graphics, fontSize, Command.BadgeType.Value).Width;
				}
				return textSize;
			}
			// Empty text falls back to the base measurement and gets no badge width.
			return base.MeasureText(graphics, text, font, textFormat);
		}

		protected override void OnAddedToHost(SandRibbonControlBase hostControl)
		{
			if (_command != null)
			{
				_command.Update();
			}
			base.OnAddedToHost(hostControl);
		}

		protected virtual void ExecuteCommand()
		{
			if (Command != null)
			{
				Command.Execute(this);
			}
		}

		protected override bool OnActivate(ActivateEventArgs e)
		{
			ExecuteCommand();
			return base.OnActivate(e);
		}

		private void InitializeComponent()
		{
			Stretch = true;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="RibbonMenuItem"/> class.
		/// </summary>
		/// <param name="command">The command to use for the menu item.</param>
		public RibbonMenuItem(ICommand command, string groupName = "", bool livePreview = false)
		{
			InitializeComponent();
			Command = command;
			GroupName = groupName;
			LivePreview = livePreview;
		}

		public RibbonMenuItem(string text) : base(text)
		{
			InitializeComponent();
		}

		public RibbonMenuItem() : this(string.Empty)
		{
		}
	}
}
