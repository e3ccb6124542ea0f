using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Design;
using Zaldaren.Ribbon.Items.Containers;

namespace Zaldaren.Ribbon.Items
{
	/// <summary>
	/// Base class for Widgets which host a windows forms control within their layout.
	/// </summary>
	public abstract class ControlContainerBase : Label
	{
		private Control control;
		private bool ignoreControlSizeChanges;

		/// <summary>
		/// Initializes a new instance of the ControlContainerBase class with the specified control.
		/// </summary>
		/// <param name="control">The Control to initalize the new instance with.</param>
		protected ControlContainerBase( Control control )
		{
			if( control == null )
				throw new ArgumentNullException( "control" );

			this.control = control;
			this.control.SizeChanged += new EventHandler( OnControlSizeChanged );
		}

		/// <summary>
		/// Releases the resources used by the component.
		/// </summary>
		/// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				this.control.SizeChanged -= new EventHandler( this.OnControlSizeChanged );
				this.control.Dispose();
			}

			base.Dispose( disposing );
		}

		/// <summary>
		/// Gets a result indicating whether the widget can be parented on the specified parent.
		/// </summary>
		/// <param name="parent">The <see cref="ParentWidgetBase"/> to test.</param>
		/// <returns>true if this widget can be parented in the specified container; otherwise false.</returns>
		protected internal override bool CanBeParentedTo( ParentWidgetBase parent )
		{
			// Hosted controls are kept out of the quick access toolbar.
			return base.CanBeParentedTo( parent ) && !( parent is Containers.Strips.QuickAccessToolBar );
		}

		/// <summary>
		/// Provides the logic to layout the widget.
		/// </summary>
		protected override void LayoutCore()
		{
			base.LayoutCore();
			
			this.PositionControl();
		}

		/// <summary>
		/// Called when the Viewport's location or size has changed.
		/// </summary>
		protected internal override void OnViewportChanged()
		{
			base.OnViewportChanged();

			this.PositionControl();
		}

		private void PositionControl()
		{
			try
			{
				// Resizing the control ourselves raises SizeChanged. The flag stops that from
				// setting off another measure and layout pass.
				this.ignoreControlSizeChanges = true;
				this.control.Bounds = (Rectangle)this.ParentItem.AdjustDescendentBounds( this, this.ContentBounds );
			}
			finally
			{
				this.ignoreControlSizeChanges = false;
			}
		}

		/// <summary>
		/// Invokes the widget's default action.
		/// </summary>
		/// <param name="e">The <see cref="ActivateEventArgs"/> associated with the activation.</param>
		/// <returns>true if the widget successfully performed an action in response to the Activate event; otherwise false.</returns>
		protected override bool OnActivate( ActivateEventArgs e )
		{
			if( this.Control.CanFocus )
			{
				this.Control.Focus();
				return true;
			}

			return false;
		}

		private void OnControlSizeChanged( object sender, EventArgs e )
		{
			// Only size changes made from outside, by the control or its user, ask for the widget
			// to be measured again.
			if( !this.ignoreControlSizeChanges )
				this.InvalidateMeasure( false );
		}

		/// <summary>
		/// When overridden in a derived class, provides notification of addition to a SandRibbonControlBase host.
		/// </summary>
		/// <param name="hostControl">The <see cref="SandRibbonControlBase"/> that is hosting the widget.</param>
		protected override void OnAddedToHost( SandRibbonControlBase hostControl )
		{
			base.OnAddedToHost( hostControl );

			// Visibility is set before the control is added, so a hidden widget does not flash its
			// control onto the host.
			this.Control.Visible = this.IsInheritedVisible;
			hostControl.Controls.Add( this.Control );
		}

		/// <summary>
		/// When overridden in a derived class, provides notification of removal from a SandRibbonControlBase host.
		/// </summary>
		/// <param name="hostControl">The <see cref="SandRibbonControlBase"/> that is hosting the widget.</param>
		protected override void OnRemovedFromHost( SandRibbonControlBase hostControl )
		{
			base.OnRemovedFromHost( hostControl );

			hostControl.Controls.Remove( this.Control );
		}

		/// <summary>
		/// Notifies the widget that its visibility has changed.
		/// </summary>
		/// <param name="e">A EventArgs that contains the event data.</param>
		protected override void OnVisibleChanged( EventArgs e )
		{
			base.OnVisibleChanged( e );

			this.Control.Visible = this.IsInheritedVisible;
		}

		/// <summary>
		/// Notifies the widget that it's visibility has changed.
		/// </summary>
		protected internal override void OnInheritedVisibleChanged()
		{
			base.OnInheritedVisibleChanged();

			this.Control.Visible = this.IsInheritedVisible;
		}

		/// <summary>
		/// Provides the logic to measure the size of the widget.
		/// </summary>
		/// <returns>The request size of the widget without the padding.</returns>
		protected override Size MeasureContent()
		{
			// The measured size comes from the control's current size, which is why external
			// resizes invalidate the measure.
			return this.control.Size;
		}

		/// <summary>
		/// This property is not relevant for this class.
		/// </summary>
		[Browsable( false )]
		public override bool ShowContent
		{
			get
			{
				return true;
			}
			// Content is always shown; setting this property has no effect.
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
				return new WidgetEdges( 0, 0, 0, 0 );
			}
		}

		/// <summary>
		/// Gets or sets the text shown in the control.
		/// </summary>
		[Category( "Appearance" )]
		[DefaultValue( "" )]
		[Description( "Indicates the text shown in the control." )]
		public string ControlText
		{
			get
			{
				return this.Control.Text;
			}
			set
			{
				this.Control.Text = value;
			}
		}

		/// <summary>
		/// Gets the <see cref="Control"/> shown within the widget.
		/// </summary>
		[Browsable( false )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden )]
		public Control Control
		{
			get
			{
				return this.control;
			}
		}
	}
}
