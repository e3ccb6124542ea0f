/*
 * Implements a ribbon combo box whose enabled state, visibility, access key and tooltip can follow
 * an ICommand, and which paints its own background, border, drop button and selected item. The
 * Command setter moves the Updated subscription from the old command to the new one and applies
 * the new command's state at once. Hovering, or opening the drop-down, sets a flag. The next
 * selection change reports that flag through RibbonComboBoxSelectedItemChangedEventArgs and then
 * clears it. The constructor keeps the popup's resizable gallery, so that ShowScrollBar can later
 * detach it and put it back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reactive.Disposables;
using System.Windows.Forms;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Ribbon;
using ComboBox = Zaldaren.Ribbon.Items.ComboBox;

namespace Zaldaren.Windows.Forms.Ribbon
{
	public class RibbonComboBox : ComboBox, ICommandControl
	{
		const int DefaultDropDownWidth = 100;
		ICommand _command;
		int updatecount;
		bool showscrollbar = true;
		bool changedByUser;

		readonly Gallery gallery;

		public virtual int CalculatedDropDownWidth
		{
			get
			{
				// Concat with a single 0 keeps Max from throwing on an empty list. Every item must
				// be a GalleryButton, or Cast throws.
				var twidth = Enumerable.Max(Enumerable.Concat(Enumerable.Select(Enumerable.Cast<GalleryButton>(Items), item => item.MinimumSize.Width), new[] { 0 }));
				var cwidth = Enumerable.Max(Enumerable.Concat(Enumerable.Select(Enumerable.Cast<GalleryButton>(Items), item => TextRenderer.MeasureText(item.Text, Font).Width), new[] { 0 }));

				// When no text measures wider than zero, 100 is used instead. Example: minimum
				// widths peak at 80 and text at 60, so 80 is used, and a 17-pixel scroll bar gives
				// 97.
				var maxtextwidth = Math.Max(twidth, cwidth <= 0 ? DefaultDropDownWidth : cwidth);

				var vscrollwidth = SystemInformation.VerticalScrollBarWidth;

				return maxtextwidth + vscrollwidth;
			}
		}

		[Browsable(false)]
		public ICommand Command
		{
			get => _command;
			set
			{
				// Assigning the same command again does nothing, so the handler is never attached
				// twice.
				if (_command != value)
				{
					if (_command != null)
						_command.Updated -= command_Updated;
					_command = value;
					if (_command != null)
					{
						_command.Updated += command_Updated;

						// Applies the new command's current state right away instead of waiting
						// for its first Updated event.
						command_Updated(_command, new CommandEventArgs(_command));
					}
				}
			}
		}

		public override SuperToolTip ToolTip
		{
			get
			{
				var tip = base.ToolTip;
				// A blank tooltip is created only when there is none and the command has text, so
				// an explicitly set tooltip is reused and filled in.
				if (tip == null && _command != null && !string.IsNullOrEmpty(_command.GetTooltip(this)))
				{
					tip = new SuperToolTip(string.Empty);
					base.ToolTip = tip;
				}

				if (tip != null && _command != null && !string.IsNullOrEmpty(_command.GetTooltip(this)))
				{
					var tooltip = _command.GetTooltip(this);
					// Splits only at the first '|'. For example, "Font|Pick a font" becomes
					// feature "Font" and description "Pick a font", and "A|B|C" keeps "B|C" as the
					// description.
					var texts = tooltip.Split(['|'], 2);
					if (texts.Length > 1)
					{
						tip.FeatureName = SuperToolTipHelper.IndentFeatureName(texts[0]);
						tip.Description = texts[1];
					}
					else
					{
						tip.FeatureName = SuperToolTipHelper.IndentFeatureName(tooltip);
						tip.Description = string.Empty;
					}

					tip.ShowHelp = _command.ShowF1;
				}

				return tip;
			}
			set => base.ToolTip = value;
		}

		protected virtual void Update(ICommand command)
		{
			if (command == null)
				throw new ArgumentNullException(nameof(command));

			Enabled = command.Enabled;
			Visible = command.Visible;
			// An empty key leaves the previously assigned QuickAccessKey in place.
			var key = command.QuickAccessKey;
			if (!string.IsNullOrEmpty(key))
				QuickAccessKey = key;
		}

		void command_Updated(object sender, CommandEventArgs e)
		{
			Update(e.Command);
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			// Clearing the command detaches command_Updated, so the command no longer holds this
			// control.
			Command = null;
		}

		/// <summary>
		/// Calls nest, and Updating stays true until each BeginUpdate has been matched.
		/// </summary>
		public virtual void BeginUpdate()
		{
			updatecount++;
		}

		public virtual void EndUpdate()
		{
			updatecount--;
			// An unmatched EndUpdate is clamped at zero, so the count never goes negative.
			if (updatecount < 0)
				updatecount = 0;
		}

		protected bool Updating => updatecount > 0;

		protected Rectangle TextBoundsWithoutPadding()
		{
			// Shrinks 1 pixel on every side and removes the 13-pixel button strip. The strip is on
			// the left in right-to-left layout, so X moves as well. A 100-pixel width becomes 85.
			var r = BoundsWithoutPadding;
			r.Inflate(-1, -1);
			if (RightToLeft)
				r.X += 13;
			r.Width -= 13;
			return r;
		}

		protected virtual Image ItemImage => null;

		public bool ShowScrollBar
		{
			get => showscrollbar;
			set
			{
				if (showscrollbar != value)
				{
					showscrollbar = value;

					var popup = PopupWidget;
					if (value)
					{
						gallery.Margin = new WidgetEdges(0);
						popup.ResizableGallery = gallery;
					}
					else
					{
						// The negative right margin pushes the gallery's scroll bar past the popup
						// edge, and clearing ResizableGallery disables resizing. Turning the
						// option back on restores both from the stored gallery.
						gallery.Margin = new WidgetEdges(0, 0, -SystemInformation.VerticalScrollBarWidth, 0);
						popup.ResizableGallery = null;
					}
				}
			}
		}


		protected Zaldaren.Ribbon.Items.Menuing.Popup PopupWidget => popupWidget;

		public Gallery Gallery => gallery;

		internal Rectangle ButtonBounds
		{
			get
			{
				var bounds = BoundsWithoutPadding;
				// The drop button is a 14-pixel strip on the right, or on the left in
				// right-to-left layout, where X is left unchanged.
				if (!RightToLeft)
					bounds.X = bounds.Right - 14;
				bounds.Width = 14;
				return bounds;
			}
		}

		protected internal override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			// The setter ignores this while the control is not hot and redraws only when the value
			// flips.
			MouseOverButton = ButtonBounds.Contains(new Point(e.X, e.Y));
		}

		private bool mouseoverbutton;

		protected override void OnHotChanged(HotStateChangeType changeType)
		{
			try
			{
				base.OnHotChanged(changeType);
				// Becoming hot marks the next selection change as user-made, and losing hot state
				// clears the button hover.
				if (Hot && changeType == HotStateChangeType.GotHot)
					changedByUser = true;

				if (!Hot)
					mouseoverbutton = false;
			}
			catch
			{
				// If the base handler throws, the exception is swallowed and the control is
				// redrawn instead.
				InvalidateDrawing();
			}
		}

		protected override void OnSelectedItemChanged(EventArgs e)
		{
			// The flag is read and then reset, so each hover or drop-down marks only the next
			// selection change.
			var eventHandler = new RibbonComboBoxSelectedItemChangedEventArgs() { ChangedByUser = changedByUser };
			changedByUser = false;
			base.OnSelectedItemChanged(eventHandler);
		}

		protected override void OnBeforeDropDown(EventArgs e)
		{
			changedByUser = true;
			base.OnBeforeDropDown(e);
		}

		private bool MouseOverButton
		{
			get => Enabled && Hot && mouseoverbutton;
			set
			{
				if (Hot)
				{
					if (mouseoverbutton != value)
					{
						mouseoverbutton = value;
						InvalidateDrawing();
					}
				}
			}
		}

		protected override void DrawBackground(RenderingContext context)
		{
			// The box also counts as hot while its popup is open or its text box has the mouse or
			// focus.
			var hot = Hot || PopupWidget.PopupVisible || mouseInTextBox || TextBox.Focused;
			DrawState state = 0;
			if (!Enabled)
				state |= DrawState.Disabled;
			if (hot)
				state |= DrawState.Hot;
			if (PopupWidget.PopupVisible)
				state |= DrawState.Pressed;

			var bounds = BoundsWithoutPadding;

			// The fill is BackColor when hot, the ribbon background when enabled, and the theme's
			// disabled color otherwise.
			var fill = hot ? BackColor : Enabled ? context.Renderer.ColorTable.RibbonComboBackground : MetroTheme.ColorTable.ToolButtonDisabledColor;
			using (var brush = new SolidBrush(fill))
				context.Graphics.FillRectangle(brush, bounds);
			context.Renderer.DrawComboBoxBorder(context.Graphics, bounds, state);

			// The text box is set only when its color differs, so it blends with the fill without
			// a repeated assignment.
			if (TextBox.BackColor != fill)
				TextBox.BackColor = fill;

			context.Renderer.DrawComboBoxButton(context.Graphics, ButtonBounds, state);
		}

		protected override void DrawForeground(RenderingContext context)
		{
			// A non-editable box with no selection draws nothing here.
			if (SelectedItem != null && !Editable)
			{
				var bounds = GetForegroundBounds();

				if (ItemImage != null)
				{
					context.Graphics.DrawImage(
						ItemImage,
						new Rectangle(bounds.Left, bounds.Top + ((bounds.Height - ItemImage.Height) / 2), ItemImage.Width, ItemImage.Height),
						new Rectangle(0, 0, ItemImage.Width, ItemImage.Height),
						GraphicsUnit.Pixel);

					// The text starts 2 pixels after the vertically centred image.
					bounds.X += ItemImage.Width + 2;
				}

				var foreColor = context.DefaultTextColor;
				if (!Enabled)
					foreColor = context.DisabledTextColor;

				// Draws on a single line and ends long text with an ellipsis.
				gdi32.DrawText(context.Graphics, SelectedItem.Text, Font, foreColor, ContentAlignment.MiddleLeft, bounds, true,
						false, false, DrawTextFlags.SINGLELINE | DrawTextFlags.END_ELLIPSIS);
			}
			else if (Editable)
			{
				base.DrawForeground(context);
			}
		}

		protected virtual Rectangle GetForegroundBounds()
		{
			var bounds = TextBoundsWithoutPadding();
			// The text area is shrunk by 2 more pixels per side and 1 more in height.
			bounds.Inflate(-2, -2);
			bounds.Height--;
			return bounds;
		}

		private bool mouseInTextBox;

		protected override TextBox CreateTextBox()
		{
			var textBox = base.CreateTextBox();
			// These handlers feed mouseInTextBox, which DrawBackground uses for hot state.
			textBox.MouseLeave += (sender, args) => mouseInTextBox = false;
			textBox.MouseMove += (sender, args) => mouseInTextBox = true;
			return textBox;
		}

		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);
			// The text box is mirrored so it cannot take input while the combo box is disabled.
			TextBox.Enabled = Enabled;
		}

		public RibbonComboBox()
		{
			gallery = PopupWidget.ResizableGallery;
		}
	}

	/// <summary>
	/// Carries whether the selection change followed a hover or a drop-down.
	/// </summary>
	public class RibbonComboBoxSelectedItemChangedEventArgs : EventArgs
	{
		public bool ChangedByUser { get; set; }
	}
}
