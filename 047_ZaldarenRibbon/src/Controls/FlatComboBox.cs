using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon.Rendering;


namespace Zaldaren.Ribbon.Controls
{
    /// <summary>
    /// A ComboBox with 3D Flat border effect like used in Internet Explorer 5, 
    /// Outlook Express 5, Microsoft Money 99 and many more. 
    /// </summary>
    [ToolboxBitmap(typeof(ComboBox))]
    public class FlatComboBox : ComboBox
    {
		private bool mouseHover;
		private bool _defaultTextShowing;
		private IComboBoxRenderer renderer;
		private Timer mouseLeaveTimer;
		private string _defaultText = string.Empty;

        #region Constructor
        /// <summary>
        /// Class constructor.
        /// </summary>
        public FlatComboBox()
        {
			// Redraw the whole control when it is resized
			SetStyle(ControlStyles.ResizeRedraw, true);

			// Create and setup a timer for deciding if a mouse move has left the control
			mouseLeaveTimer = new Timer();
			// A 50 ms poll detects that the pointer has left, as no leave message is relied on
			// here.
			mouseLeaveTimer.Interval = 50;
			mouseLeaveTimer.Tick += new EventHandler(OnMouseLeaveTimerTick);
        }

		private void OnMouseLeaveTimerTick(object sender, EventArgs e)
		{
			// Stop tracking when disposed or when the mouse has left the control
			if (IsDisposed || !ClientRectangle.Contains(PointToClient(Cursor.Position)))
			{
				mouseLeaveTimer.Enabled = false;
				MouseHover = false;
			}
		}

		private bool MouseHover
		{
			get { return mouseHover; }

			set
			{
				if (value != mouseHover)
				{
					mouseHover = value;
					// Force repaint of the control
					if (!IsDisposed && !DroppedDown)
						Invalidate(true);
				}
			}
		}
		#endregion

		#region Instance Member - Paint
		/// <summary>
		/// Paint the combobox
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == Win32.WM_PAINT)
			{
				// Let control paint it self as normal
				base.WndProc(ref m);

				// Paint a flat combo
				DrawFlatCombo();

				// Provide base controls signal that a paint has already been performed
				m.Result = IntPtr.Zero;

				return;
			}

			// If any other message, pass to base 
			base.WndProc(ref m);
		}

		/// <summary>
		/// Draw a flat combo
		/// </summary>
		private void DrawFlatCombo()
		{
			// Drawing goes straight to the window's device context after the native paint, outside
			// the normal paint event.
			using (Graphics graphics = Graphics.FromHwnd(Handle))
			{
				DrawState state = DrawState.Normal;

				// Focus shows the hot state as well as hover, so a focused combo stays highlighted
				// with the pointer elsewhere.
				if (MouseHover || ContainsFocus)
				{
					state |= DrawState.Hot;
				}

				if (!Enabled)
				{
					state |= DrawState.Disabled;
				}

				if (DroppedDown)
				{
					state |= DrawState.Pushed;
				}

				WorkingRenderer.DrawComboBox(this,
											 graphics,
											 ClientRectangle,
											 state,
											 (RightToLeft == RightToLeft.Yes),
											 BackColor);
			}
		}
		#endregion

		#region DefaultText Changes

		/// <summary>
		/// Provides an idea to the user as to the content required in the edit part of the 
		/// combobox. This information appears when the combobox has no input focus and
		/// the current value is an empty string.
		/// </summary>
		[Category("Appearance")]
		[Description("Provides a textual hint as to the type of data to enter, before any is entered.")]
		[DefaultValue("")]
		[Localizable(true)]
		public string DefaultText
		{
			get { return _defaultText; }

			set
			{
				// Change may only be applicable when control not focussed
				if (value == null) value = string.Empty;
				_defaultText = value;
				// While the hint is shown, the displayed text is replaced at once; an empty hint
				// also clears the showing flag and restores the normal colour.
				if (_defaultTextShowing)
				{
					// Do we need to remove default text and show real text?
					if (value.Length == 0)
					{
						_defaultTextShowing = false;
						this.ForeColor = SystemColors.ControlText;
						Text = string.Empty;
					}

					// Do not use ourself, we do not want _defaultText=value, base only
					base.Text = value;
				}
				else
				{
					// Normal update showing of control text
					UpdateDefaultText();
				}

				// Cause the definition of the event
				OnDefaultTextChanged();
			}
		}

		/// <summary>
		/// Raises a <see cref='DefaultTextChanged'/> event.
		/// </summary>
		public event EventHandler DefaultTextChanged;
		protected virtual void OnDefaultTextChanged()
		{
			// Trigger the associated event.
			if (DefaultTextChanged != null)
				DefaultTextChanged(this, EventArgs.Empty);
		}

		private void UpdateDefaultText()
		{
			// When we are DropDown style, empty and not focused we want a default text to appear.
			if ((DropDownStyle == ComboBoxStyle.DropDown) && (Text.Length == 0) && !ContainsFocus && !_defaultTextShowing)
			{
				base.Text = _defaultText;
				this.ForeColor = SystemColors.ControlDark;
				_defaultTextShowing = true;
			}
			else
			{
				// If we automatically caused the default text to be displayed earlier then
				// we woould automatically want to remove it.
				if (_defaultTextShowing)
				{
					this.ForeColor = SystemColors.ControlText;
					_defaultTextShowing = false;
					base.Text = string.Empty;
				}
			}
		}

		/// <summary>
		/// Gets and sets the text associated with the combobox.
		/// </summary>
		public override string Text
		{
			get
			{
				// While the hint is displayed the text reads as empty, so callers never see the
				// hint as a value.
				if (_defaultTextShowing)
				{
					// Return string.Empty instead of a value that is only shown when 
					// control does not have focus.
					return string.Empty;
				}
				else
					return base.Text;
			}

			set
			{
				// Cannot set Text to null
				if (value == null) value = string.Empty;

				if (_defaultTextShowing)
				{
					// If the user ever sets the Text property, then we know they have now 
					// setup the real value, and hence the default text should never be able 
					// to be shown again.		
					// Clear flag and use base to set the text needed.			
					if (value.Length > 0)
					{
						_defaultTextShowing = false;
						base.Text = value;
						this.ForeColor = SystemColors.ControlText;
					}
				}
				else
				{
					// If we set the text to the empty string we want to see the default
					// text if it has been setup.
					if (value.Length == 0)
					{
						// An empty value shows the hint only if one is set; otherwise the text is
						// simply cleared.
						if (!_defaultTextShowing && DefaultText.Length != 0 && !ContainsFocus)
						{
							_defaultTextShowing = true;
							this.ForeColor = SystemColors.ControlDark;
							base.Text = DefaultText;
						}
						else
						{
							base.Text = value;
						}
					}
					else
					{
						base.Text = value;
					}
				}
			}
		}
		#endregion

		#region Renderer

		private IComboBoxRenderer WorkingRenderer
		{
			get
			{
				// A renderer from the parent is preferred; the private fallback is created once
				// and reused.
				SandRibbonControlBase control = this.Parent as SandRibbonControlBase;

				// Do we have renderer set?
				if (control != null && control.WorkingRenderer != null)
					return control.WorkingRenderer;

				// Use standard renderer instead
				if (renderer == null)
					renderer = new RibbonRenderer();

				return renderer;
			}
		}
		#endregion

		#region Overrides

		/// <summary>
		/// Raises the EnabledChanged event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data</param>
		protected override void OnEnabledChanged(EventArgs e)
		{
			base.OnEnabledChanged(e);

			// Must remove the mouse over setting for this combo if it has been disabled
			// as the WM_MOUSEOVER sequence of messages are not seen in this event.
			if (MouseHover && !Enabled) MouseHover = false;

			// Need to update the drawing of the control
			Invalidate();
		}

		/// <summary>
		/// Raises the GotFocus event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data</param>
		protected override void OnGotFocus(EventArgs e)
		{
			// Pass to base
			base.OnGotFocus(e);

			// Update the default display
			UpdateDefaultText();

			// Need to update the drawing of the control
			Invalidate();
		}

		/// <summary>
		/// Raises the LostFocus event.
		/// </summary>
		/// <param name="e">An EventArgs that contains the event data</param>
		protected override void OnLostFocus(EventArgs e)
		{
			// Pass to base
			base.OnLostFocus(e);

			// Update the default display
			UpdateDefaultText();

			// Need to update the drawing of the control
			Invalidate();
		}

		/// <summary>
		/// Release resources.
		/// </summary>
		/// <param name="disposing">Called from Dispose or finalize method?</param>
		protected override void Dispose(bool disposing)
		{
			// We only want to release the renderer when disposing and not from the
			// destructor.
			if (disposing)
			{
				// Only the fallback renderer created here is disposed; a parent's renderer is left
				// to the parent.
				IDisposable disposable = renderer as IDisposable;
				if (disposable != null)
					disposable.Dispose();
			}

			// Pass through to base class
			base.Dispose(disposing);
		}

		/// <summary>
		/// Change the mouse hover state.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);

			// Are we switching to handle the mouse hover?
			if (!MouseHover)
			{
				// The timer starts only on entering hover and stops itself once the pointer has
				// left.
				MouseHover = true;
				mouseLeaveTimer.Enabled = true;
			}
		}
        #endregion
    }
}
