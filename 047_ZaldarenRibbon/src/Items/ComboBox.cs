using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;
using System.Globalization;

using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Resources;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Items.Containers;

namespace Zaldaren.Ribbon.Items
{
	/// <summary>
	/// Provides a widget which allows the user to select a value from a popup list.
	/// </summary>
	[Designer( typeof( ComboBoxDesigner ) )]
	[Description( "Combo Box" )]
	[DefaultEvent( "SelectedItemChanged" )]
	public class ComboBox : WidgetBase, IPopupWidgetHost, RibbonManager.IPersistableItem
	{
		/// <summary>
		/// BUTTONWIDTH is the pixel width of the drop-down button. The viewport constants give the
		/// default drop-down size, 120 by 200.
		/// </summary>
		private const int BUTTONWIDTH = 14;
		private const int VIEWPORTWIDTH = 120;
		private const int VIEWPORTHEIGHT = 200;
		private Color backColor = SystemColors.Window;
		private Size displaySize = new Size( 115, 20 );

		/// <summary>
		/// The <see cref="Popup"/> used to open a dropdown-menu containing the commands to display in the ComboBox.
		/// </summary>
		protected Popup popupWidget;
		private Gallery gallery;

		private WidgetBase selectedItem;

		private ArrayList hookedItems;

		private TextBox textBox;
		private bool editable;
		private string textualValue = string.Empty;

		private bool mouseOverTextBox;
		private bool ignoreTextChanges;

		/// <summary>
		/// Notifies subscribers when the selected item is changed to a new item.
		/// </summary>
		public event EventHandler SelectedItemChanged;

		/// <summary>
		/// Notifies subscribers when the value is edited by the user.
		/// </summary>
		public event EventHandler ValueEdited;

		/// <summary>
		/// Notifies subscribers when the widget is about to show its dropdown menu.
		/// </summary>
		public event EventHandler BeforeDropDown;

		/// <summary>
		/// Notifies subscribers when a key is pressed down in the combobox's text box.
		/// </summary>
		public event KeyEventHandler TextBoxKeyDown;

		/// <summary>
		/// Notifies subscribers when a key is released in the combobox's text box.
		/// </summary>
		public event KeyEventHandler TextBoxKeyUp;

		/// <summary>
		/// Notifies subscribers when a key is pressed in the combobox's text box.
		/// </summary>
		public event KeyPressEventHandler TextBoxKeyPress;

		/// <summary>
		/// Initializes a new instance of the ComboBox class.
		/// </summary>
		public ComboBox()
		{
			this.TabStop = true;

			this.popupWidget = new Popup();
			this.popupWidget.SetPopupHost( this );

			// The popup holds only this gallery, and the gallery also serves as the resizable part
			// of the popup.
			this.gallery = new ComboBoxGallery( this );
			this.gallery.ViewportSize = new Size( VIEWPORTWIDTH, VIEWPORTHEIGHT );
			this.popupWidget.Items.Add( this.gallery );

			this.popupWidget.ResizableGallery = this.gallery;

			// This keeps track of which gallery items have our Activate handler attached, so
			// ItemsChanged can unhook removed items without hooking existing ones twice.
			this.hookedItems = new ArrayList();

			this.textBox = this.CreateTextBox();
			this.textBox.TextChanged += new EventHandler( OnTextBoxTextChanged );
			this.textBox.MouseMove += new MouseEventHandler( OnTextBoxMouseMove );
			this.textBox.MouseLeave += new EventHandler( OnTextBoxMouseLeave );

			this.textBox.GotFocus += new EventHandler( OnTextBoxFocusEvent );
			this.textBox.LostFocus += new EventHandler( OnTextBoxFocusEvent );

			this.textBox.KeyDown += new KeyEventHandler( OnTextBoxKeyDown );
			this.textBox.KeyUp += new KeyEventHandler( OnTextBoxKeyUp );
			this.textBox.KeyPress += new KeyPressEventHandler( OnTextBoxKeyPress );
		}

		private void OnTextBoxKeyPress( object sender, KeyPressEventArgs e )
		{
			this.OnTextBoxKeyPress( e );
		}

		private void OnTextBoxKeyUp( object sender, KeyEventArgs e )
		{
			this.OnTextBoxKeyUp( e );
		}

		private void OnTextBoxKeyDown( object sender, KeyEventArgs e )
		{
			this.OnTextBoxKeyDown( e );
		}

		/// <summary>
		/// Raises the TextBoxKeyPress event.
		/// </summary>
		/// <param name="e">A KeyPressEventArgs that contains the event data.</param>
		protected virtual void OnTextBoxKeyPress( KeyPressEventArgs e )
		{
			if( this.TextBoxKeyPress != null )
				this.TextBoxKeyPress( this, e );
		}

		/// <summary>
		/// Raises the TextBoxKeyUp event.
		/// </summary>
		/// <param name="e">A KeyEventArgs that contains the event data.</param>
		protected virtual void OnTextBoxKeyUp( KeyEventArgs e )
		{
			if( this.TextBoxKeyUp != null )
				this.TextBoxKeyUp( this, e );
		}

		/// <summary>
		/// Raises the TextBoxKeyDown event.
		/// </summary>
		/// <param name="e">A KeyEventArgs that contains the event data.</param>
		protected virtual void OnTextBoxKeyDown( KeyEventArgs e )
		{
			if( this.TextBoxKeyDown != null )
				this.TextBoxKeyDown( this, e );
		}

		/// <summary>
		/// Raises the BeforeDropDown event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnBeforeDropDown( EventArgs e )
		{
			if( this.BeforeDropDown != null )
				this.BeforeDropDown( this, e );
		}

		private void OnTextBoxFocusEvent( object sender, EventArgs e )
		{
			this.InvalidateDrawing();
		}

		private void OnTextBoxMouseLeave( object sender, EventArgs e )
		{
			this.MouseOverTextBox = false;
		}

		private void OnTextBoxMouseMove( object sender, MouseEventArgs e )
		{
			this.MouseOverTextBox = true;
		}

		private void OnTextBoxTextChanged( object sender, EventArgs e )
		{
			// The latest text is cached so it can be restored when the text box is re-parented to
			// a host.
			this.textualValue = this.textBox.Text;

			// Changes made by SetTextBoxText are programmatic and do not count as user edits.
			if( !ignoreTextChanges )
				this.OnValueEdited( EventArgs.Empty );
		}

		/// <summary>
		/// Releases the resources used by the component.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( this.popupWidget != null )
					this.popupWidget.Dispose();

				this.textBox.Dispose();
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Raises the ValueEdited event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnValueEdited( EventArgs e )
		{
			if( this.ValueEdited != null )
				this.ValueEdited( this, e );
		}

		/// <summary>
		/// Provides the logic to layout the widget.
		/// </summary>
		protected override void LayoutCore()
		{
			base.LayoutCore();

			this.PositionTextBox();
		}

		/// <summary>
		/// Called when the Viewport's location or size has changed.
		/// </summary>
		protected internal override void OnViewportChanged()
		{
			base.OnViewportChanged();

			this.PositionTextBox();
		}

		private void PositionTextBox()
		{
			// The host may scroll the content, so bounds are mapped through the parent before the
			// native text box is placed. Here ParentItem must be non-null.
			Rectangle contentBounds = (Rectangle)this.ParentItem.AdjustDescendentBounds( this, this.ContentBounds );
			contentBounds.Inflate( -1, 0 );
			{
				// Center the text box vertically using its preferred height, then lift it by one
				// pixel. For a content height of 20 and a preferred height of 14, the offset is 3
				// - 1 = 2.
				int centerY = Convert.ToInt32( ( contentBounds.Height / 2.0 ) - ( this.textBox.PreferredHeight / 2.0 ) ) - 1;
				contentBounds.Y += centerY;
				contentBounds.Height = this.textBox.PreferredHeight;
			}
			this.textBox.Bounds = contentBounds;
		}
		
		/// <summary>
		/// Called to create a <see cref="TextBox"/> to use as the editing control in the ComboBox.
		/// </summary>
		/// <returns>A TextBox instance to use as the editing control in the combobox.</returns>
		protected virtual TextBox CreateTextBox()
		{
			// The box has no border because the widget draws its own border around it. AutoSize is
			// off so PositionTextBox can control the height.
			return new TextBox()
				{
					BorderStyle = BorderStyle.None,
					AutoSize = false,
					AcceptsReturn = true
				};
		}

		/// <summary>
		/// Raises the SelectedItemChanged event.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected virtual void OnSelectedItemChanged( EventArgs e )
		{
			if( this.SelectedItemChanged != null )
				this.SelectedItemChanged( this, e );
		}

		private void ItemsChanged()
		{
			//unhook the old ones
			for( int i = this.hookedItems.Count - 1; i >= 0; i-- )
			{
				WidgetBase item = (WidgetBase)this.hookedItems[ i ];

				if( !this.gallery.Items.Contains( item ) )
				{
					item.Activate -= new EventHandler( this.OnItemActivate );
					this.hookedItems.RemoveAt( i );
				}
			}

			//hook new ones
			foreach( WidgetBase item in this.gallery.Items )
			{
				if( !this.hookedItems.Contains( item ) )
				{
					this.hookedItems.Add( item );
					item.Activate += new EventHandler( this.OnItemActivate );
				}
			}
		}

		private void OnItemActivate( object sender, EventArgs e )
		{
			this.SelectedItem = (WidgetBase)sender;
			this.UpdateTextFromSelectedItem();
		}

		private void UpdateTextFromSelectedItem()
		{
			string text = ( this.SelectedItem != null ? this.SelectedItem.Text : string.Empty );

			// Writing the text only when it differs, and through SetTextBoxText, means selecting
			// an item never raises ValueEdited from the text box.
			if( this.textBox.Text != text )
				this.SetTextBoxText( text );
		}

		/// <summary>
		/// Processes mouse down messages for the widget.
		/// </summary>
		/// <param name="e">A MouseEventArgs that contains the event data.</param>
		protected internal override void OnMouseDown( MouseEventArgs e )
		{
			base.OnMouseDown( e );

			if( e.Button != MouseButtons.Left )
				return;

			this.OnActivateDropdown( false );
		}

		/// <summary>
		/// Invokes the widget's default action.
		/// </summary>
		/// <param name="e">The <see cref="ActivateEventArgs"/> associated with the activation.</param>
		/// <returns>true if the widget successfully performed an action in response to the Activate event; otherwise false.</returns>
		protected override bool OnActivate( ActivateEventArgs e )
		{
			// When editable and hosted, activation focuses the typing area instead of opening the
			// list. It falls back to the drop-down if the box cannot take focus.
			if( this.Editable && this.HostControl != null && this.textBox.Parent == this.HostControl )
			{
				if( this.textBox.CanFocus )
				{
					this.textBox.Focus();
					return true;
				}
			}

			return ( this.OnActivateDropdown( false ) != null );
		}

		private WidgetBase OnActivateDropdown( bool keyboard )
		{
			this.OnBeforeDropDown( EventArgs.Empty );

			return this.popupWidget.ShowParented( keyboard );
		}

		/// <summary>
		/// Provides the handling to draw the widget.
		/// </summary>
		/// <param name="context">A <see cref="RenderingContext"/> being used to render the widget.</param>
		protected override void DrawForeground( RenderingContext context )
		{
			base.DrawForeground( context );

			// When the box is editable, the text box shows the selected text, so it is only
			// painted directly when not editable.
			if( this.SelectedItem != null && !this.Editable )
			{
				Rectangle bounds = this.ContentBounds;
				bounds.Inflate( -2, -2 );
				bounds.Height--;

				context.Renderer.DrawText( context, bounds, this.SelectedItem.Text, this.Font, context.StandardNearsideText, this.GetDrawState(), context.DefaultTextColor );
			}

			// Keep the native text box colour in step with the renderer's text colour.
			if( this.textBox.ForeColor != context.DefaultTextColor )
				this.textBox.ForeColor = context.DefaultTextColor;
		}

		/// <summary>
		/// Draws the <see cref="ComboBox"/> background.
		/// </summary>
		/// <param name="context">A <see cref="RenderingContext"/> to use when rendering the background.</param>
		protected override void DrawBackground( RenderingContext context )
		{
			base.DrawBackground( context );

			// The box looks hot while the mouse or focus is in the native text box, or while the
			// list is open, not only when the widget itself is hot.
			bool hot = this.Hot || this.popupWidget.PopupVisible || this.MouseOverTextBox || this.textBox.Focused;

			DrawState state = DrawState.Normal;

			if( !this.Enabled )
				state |= DrawState.Disabled;

			if( hot )
				state |= DrawState.Hot;

			if( this.popupWidget.PopupVisible )
				state |= DrawState.Pushed;

			Rectangle bounds = this.BoundsWithoutPadding;

			Color backColor = ( hot ? this.BackColor : context.Renderer.ColorTable.RibbonComboBackground );

			using( SolidBrush brush = new SolidBrush( backColor ) )
			{
				context.Graphics.FillRectangle( brush, bounds );
			}

			//draw the border
			context.Renderer.DrawComboBoxBorder( context.Graphics, bounds, state );

			// Match the text box background to the painted background so the embedded control
			// blends in.
			if( this.textBox.BackColor != backColor )
				this.textBox.BackColor = backColor;

			context.Renderer.DrawComboBoxButton( context.Graphics, this.ButtonBounds, state );
		}

		/// <summary>
		/// Provides the logic to execute when the widgets hot state changes.
		/// </summary>
		/// <param name="changeType">A HotStateChangeType representing how the hot state changed.</param>
		protected override void OnHotChanged( HotStateChangeType changeType )
		{
			this.InvalidateDrawing();
		}

		/// <summary>
		/// Provides the logic to measure the size of a widget.
		/// </summary>
		/// <param name="context">A <see cref="RenderingContext"/> being used to render the widget.</param>
		/// <returns>The request size of the widget without the padding.</returns>
		protected override Size MeasureCore( RenderingContext context )
		{
			// The outer size is the display area plus the button, plus one pixel of border on each
			// side.
			Size size = this.displaySize;
			size.Width += BUTTONWIDTH;
			size.Width += 2; //border
			size.Height += 2; //border
			return size;
		}

		void IPopupWidgetHost.OnPopupVisibilityChanged( bool visible )
		{
			this.InvalidateDrawing();
		}

		/// <summary>
		/// Notifies the widget that its visible state has changed.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected override void OnVisibleChanged( EventArgs e )
		{
			base.OnVisibleChanged( e );
			this.textBox.Visible = this.IsInheritedVisible;
		}

		/// <summary>
		/// Notifies the widget that its visibility has changed.
		/// </summary>
		protected internal override void OnInheritedVisibleChanged()
		{
			base.OnInheritedVisibleChanged();
			this.textBox.Visible = this.IsInheritedVisible;
		}

		private void SetTextBoxText( string text )
		{
			try
			{
				// The flag is reset in finally so that an exception while setting Text cannot
				// leave user edits suppressed.
				this.ignoreTextChanges = true;
				this.textBox.Text = text;
			}
			finally
			{
				this.ignoreTextChanges = false;
			}
		}

		/// <summary>
		/// When overridden in a derived class, provides notification of removal from a SandRibbonControlBase host.
		/// </summary>
		/// <param name="hostControl">The <see cref="SandRibbonControlBase"/> that is hosting the widget.</param>
		protected override void OnRemovedFromHost( SandRibbonControlBase hostControl )
		{
			base.OnRemovedFromHost( hostControl );

			// The box is detached only if this host owns it. The cached text is then written back,
			// since detaching can otherwise leave the box's text out of step.
			if( this.textBox.Parent == hostControl )
			{
				this.textBox.Parent = null;
				this.SetTextBoxText( this.textualValue );
			}
		}

		/// <summary>
		/// When overridden in a derived class, provides notification of addition to a SandRibbonControlBase host.
		/// </summary>
		/// <param name="hostControl">The <see cref="SandRibbonControlBase"/> that is hosting the widget.</param>
		protected override void OnAddedToHost( SandRibbonControlBase hostControl )
		{
			base.OnAddedToHost( hostControl );

			// The native box is not parented in design mode, so the designer works with the widget
			// rather than a live control.
			if( this.Editable && !this.DesignMode )
			{
				this.textBox.Parent = hostControl;
				this.SetTextBoxText( this.textualValue );
			}
		}

		/// <summary>
		/// Gets or sets the value currently represented by the ComboBox.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public string Value
		{
			get
			{
				return this.textBox.Text;
			}
			set
			{
				// Null is normalised to empty. Assigning this way goes through TextChanged, so
				// unlike item selection it raises ValueEdited.
				if( value == null )
					value = string.Empty;

				this.textBox.Text = value;
			}
		}

		private bool MouseOverTextBox
		{
			get
			{
				return this.mouseOverTextBox;
			}
			set
			{
				if( value != this.mouseOverTextBox )
				{
					this.mouseOverTextBox = value;
					this.InvalidateDrawing();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the ComboBox contains an edit box which the user can type into.
		/// </summary>
		[Category( "Behavior" )]
		[DefaultValue( false )]
		[Description( "Indicates whether the user can type a value in the control." )]
		public bool Editable
		{
			get
			{
				return this.editable;
			}
			set
			{
				if( value == this.editable )
					return;

				this.editable = value;

				// Without a host the flag is only stored; OnAddedToHost applies it later.
				if( this.HostControl == null )
					return;

				if( this.editable && !this.DesignMode )
				{
					this.textBox.Parent = this.HostControl;
				}
				else
					this.textBox.Parent = null;
			}
		}

		private Rectangle ContentBounds
		{
			get
			{
				Rectangle bounds = this.BoundsWithoutPadding;
				bounds.Inflate( -1, -1 ); //border
				// With right-to-left layout the button sits on the left, so content starts after
				// it. The one-pixel overlap shares the border line with the button.
				if( this.RightToLeft )
					bounds.X += BUTTONWIDTH - 1; //button
				bounds.Width -= BUTTONWIDTH - 1; //button

				return bounds;
			}
		}

		/// <summary>
		/// Gets or sets the widget indicating which <see cref="WidgetBase"/> in the combobox's list is currently selected.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public WidgetBase SelectedItem
		{
			get
			{
				return this.selectedItem;
			}
			set
			{
				// Only items from this box's own list, or null, can be selected.
				if( value != null && !this.gallery.Items.Contains( value ) )
					throw new ArgumentException( MessageAccess.GetMessage( "ExceptionInvalidComboItem" ), "value" );

				if( value == this.selectedItem )
					return;

				this.selectedItem = value;
				this.UpdateTextFromSelectedItem();
				this.InvalidateDrawing();
				this.OnSelectedItemChanged( EventArgs.Empty );
				// Choosing an item counts as a value edit too, so ValueEdited subscribers see
				// selection as well as typing.
				this.OnValueEdited( EventArgs.Empty );
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the object can have focus.
		/// When true, this widget can get focus through tab-selection or programmatically.
		/// </summary>
		[DefaultValue( true )]
		public override bool TabStop
		{
			get
			{
				return base.TabStop;
			}
			set
			{
				base.TabStop = value;
			}
		}

		/// <summary>
		/// Gets or sets the size of the edit-box within the combobox.
		/// </summary>
		[Category( "Layout" )]
		[DefaultValue( typeof( Size ), "115, 20" )]
		[Description( "Indicates the size of the display area of the combo box." )]
		public Size DisplaySize
		{
			get
			{
				return this.displaySize;
			}
			set
			{
				// Each side is clamped to at least 10 pixels before comparing, so tiny or negative
				// sizes become a 10-pixel minimum.
				value.Width = Math.Max( value.Width, 10 );
				value.Height = Math.Max( value.Height, 10 );

				if( value == this.displaySize )
					return;

				this.displaySize = value;
				this.InvalidateMeasure();
			}
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// Gets the padding within the widget.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public sealed override WidgetEdges Padding
		{
			get
			{
				return base.Padding;
			}
			// Padding is fixed because the border and button geometry assume no padding.
			set
			{
			}
		}

		/// <summary>
		/// Gets the default Padding for this widget.
		/// </summary>
		protected override WidgetEdges DefaultPadding
		{
			get
			{
				return default( WidgetEdges );
			}
		}

		/// <summary>
		/// Gets or sets the color used to draw the background of the ComboBox.
		/// </summary>
		[Category( "Appearance" )]
		[DefaultValue( typeof( Color ), "Window" )]
		[Description( "Indicates the color used to draw the background of the combo box." )]
		public Color BackColor
		{
			get
			{
				return this.backColor;
			}
			set
			{
				this.backColor = value;
				this.InvalidateDrawing();
			}
		}

		/// <summary>
		/// Gets or sets the size of the dropdown portion of the combo box.
		/// </summary>
		[Category( "Layout" )]
		[DefaultValue( typeof( Size ), "120, 200" )]
		[Description( "Indicates the size of the dropdown portion of the combo box." )]
		public Size DropDownSize
		{
			get
			{
				return this.gallery.ViewportSize;
			}
			set
			{
				this.gallery.ViewportSize = value;
			}
		}

		internal Rectangle ButtonBounds
		{
			get
			{
				Rectangle bounds = this.BoundsWithoutPadding;
				if( !this.RightToLeft )
					bounds.X = bounds.Right - BUTTONWIDTH;
				bounds.Width = BUTTONWIDTH;
				return bounds;
			}
		}

		/// <summary>
		/// This property is not applicable to this widget type.
		/// Gets or sets the text associated with the widget.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		[EditorBrowsable( EditorBrowsableState.Never )]
		public override string Text
		{
			get
			{
				return base.Text;
			}
			set
			{
				base.Text = value;
			}
		}

		/// <summary>
		/// Gets an instance of the TextBox used in the box portion of the combobox.
		/// </summary>
		[Browsable( false )]
		public TextBox TextBox
		{
			get
			{
				return this.textBox;
			}
		}

		/// <summary>
		/// This property is not applicable to this widget type.
		/// Gets or sets the graphic image to display on the widget.
		/// </summary>
		[Browsable( false )]
		public override Image Image
		{
			get
			{
				return base.Image;
			}
			set
			{
				base.Image = value;
			}
		}

		/// <summary>
		/// Gets a <see cref="WidgetCollection"/> representing all the items which can be selected from within the combobox.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public WidgetCollection Items
		{
			get
			{
				return this.gallery.Items;
			}
		}

		#region IPopupWidgetHost Members

		Popup IPopupWidgetHost.PopupWidget
		{
			get
			{
				return this.popupWidget;
			}
			set
			{
				//not settable
			}
		}

		#endregion

		#region IPersistableItem Members

		void RibbonManager.IPersistableItem.GetState( System.Xml.XmlTextWriter writer, CultureInfo cultureInfo )
		{
			// The drop-down size is written with the Size converter for the given culture.
			// SetState must read it back with the same culture.
			writer.WriteAttributeString(
				"ViewportSize",
				TypeDescriptor.GetConverter( typeof( Size ) ).ConvertToString( null, cultureInfo, this.gallery.ViewportSize ) );
		}

		void RibbonManager.IPersistableItem.SetState( System.Xml.XmlNode stateNode, CultureInfo cultureInfo )
		{
			// A missing attribute leaves the current size as it is, so older saved state still
			// loads.
			if( stateNode.Attributes[ "ViewportSize" ] != null )
			{
				this.gallery.ViewportSize = (Size)TypeDescriptor.GetConverter( typeof( Size ) ).ConvertFromString( null, cultureInfo, stateNode.Attributes[ "ViewportSize" ].Value );
			}
		}
		#endregion

		private class ComboBoxGallery : Gallery
		{
			private ComboBox comboBox;

			public ComboBoxGallery( ComboBox comboBox )
			{
				this.comboBox = comboBox;
			}

			protected internal override void OnChildItemsChanged()
			{
				base.OnChildItemsChanged();
				// Forwarded so the combo box can hook Activate on items added to or removed from
				// the gallery.
				this.comboBox.ItemsChanged();
			}
		}
	}
}
