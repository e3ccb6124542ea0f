using System;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Collections;
using System.ComponentModel;

using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Design;

namespace Zaldaren.Ribbon.Items
{
	/// <summary>
	/// Provides a widget which allows a user to quickly pick a color from a list.
	/// </summary>
	[Designer( typeof( ColorPickerDesigner ) )]
	[DefaultEvent( "ColorPicked" )]
	[Description( "Color Picker" )]
	public class ColorPicker : Zaldaren.Ribbon.Items.Containers.ParentWidgetBase
	{
		/// <summary>
		/// Gap on each side of a block; columns are separated by twice this, and the graduation
		/// stack sits twice this below its primary block.
		/// </summary>
		private const int INTERNALPADDING = 2;

		private Size blockSize = new Size( 13, 13 );
		private bool showGraduations = true;
		private int graduations = 5;

		private ColorCollection colors;

		/// <summary>
		/// Notifies clients that a new color has been picked.
		/// </summary>
		public event ColorPickedEventHandler ColorPicked;

		/// <summary>
		/// Initializes a new instance of the ColorPicker class.
		/// </summary>
		public ColorPicker()
		{
			// The collection calls back into RecreateItems on every change, so it has to be bound
			// to this picker from construction onward.
			this.colors = new ColorCollection( this );
		}

		/// <summary>
		/// Raises the ColorPicked event.
		/// </summary>
		/// <param name="e">An ColorPickedEventArgs that contains the event data.</param>
		protected virtual void OnColorPicked( ColorPickedEventArgs e )
		{
			if( this.ColorPicked != null )
				this.ColorPicked( this, e );
		}

		/// <summary>
		/// Rebuilds the color items from the colors collection.
		/// </summary>
		internal void RecreateItems()
		{
			// Detach handlers from the old items before clearing so discarded items no longer
			// raise ColorPicked.
			foreach( ColorPickerItem item in this.Items )
				item.Activate -= new EventHandler( OnColorItemActivate );

			this.Items.Clear();

			// Each color gets its primary block plus Graduations shade blocks, stored column by
			// column. With 8 colors and 5 graduations that is 8 * 6 = 48 items.
			ColorPickerItem[] items =
				new ColorPickerItem[ this.ShowGraduations ? this.Colors.Count * ( this.Graduations + 1 ) : this.Colors.Count ];

			int index = 0;
			int colorIndex = 0;

			foreach( Color color in this.Colors )
			{
				int baseIndex = colorIndex++;
				items[ index++ ] = CreateItem( baseIndex, color, color );

				if( !this.ShowGraduations )
					continue;

				// Bright colors are only darkened, because lightening them toward white would give
				// shades that can hardly be told apart.
				if( color.GetBrightness() > .7f )
				{
					for( int shadeIndex = 0; shadeIndex < this.Graduations; shadeIndex++ )
					{
						// Steps are spread over Graduations + 1 and capped at 70% so the darkest
						// shade never reaches black. With 5 graduations the blends are about
						// 11.7%, 23.3%, 35%, 46.7% and 58.3% toward black.
						float percentage = ( shadeIndex + 1 ) / ( (float)this.Graduations + 1 );
						percentage *= 0.7f;

						items[ index++ ] = CreateItem( baseIndex, color, DrawingMethods.InterpolateColors( color, Color.Black, percentage ) );
					}
				}
				else
				{
					// Other colors are split into lighter and darker shades, with the odd one
					// going to the lighter side. With 5 graduations there are 3 tints and 2
					// shades.
					int blackables = (int)Math.Floor( (float)this.Graduations / 2 );
					int whiteables = (int)Math.Ceiling( (float)this.Graduations / 2 );

					for( int shadeIndex = 0; shadeIndex < whiteables; shadeIndex++ )
					{
						// Here White is the first argument, so a larger percentage moves further
						// from white. With 3 tints the percentages are 25%, 50% and 75%, which
						// runs from near white toward the base color.
						float percentage = ( shadeIndex + 1 ) / ( (float)whiteables + 1 );
						items[ index++ ] = CreateItem( baseIndex, color, DrawingMethods.InterpolateColors( Color.White, color, percentage ) );
					}

					for( int shadeIndex = 0; shadeIndex < blackables; shadeIndex++ )
					{
						// The divisor is blackables rather than blackables + 1, so the last shade
						// reaches the full 70% toward black. With 2 shades the values are 35% and
						// 70%.
						float percentage = ( shadeIndex + 1 ) / ( (float)blackables );
						percentage *= 0.7f;
						items[ index++ ] = CreateItem( baseIndex, color, DrawingMethods.InterpolateColors( color, Color.Black, percentage ) );
					}
				}
			}

			// Hook up each new item before adding the whole array at once.
			foreach( ColorPickerItem item in items )
				item.Activate += new EventHandler( OnColorItemActivate );

			this.Items.AddRange( items );
		}

		/// <summary>
		/// Creates the block that shows <paramref name="shown"/>: the colour at
		/// <paramref name="colorIndex"/> of <see cref="Colors"/> itself, or one of its graduations.
		/// </summary>
		protected virtual ColorPickerItem CreateItem( int colorIndex, Color color, Color shown )
		{
			return new ColorPickerItem( shown );
		}

		private void OnColorItemActivate( object sender, EventArgs e )
		{
			ColorPickerItem item = (ColorPickerItem)sender;
			// The item's ForeColor holds its swatch color, so that value is what gets reported as
			// picked.
			this.OnColorPicked( new ColorPickedEventArgs( item.ForeColor ) );
		}

		/// <summary>
		/// Provides the handling to draw the widget in the Normal state.
		/// </summary>
		/// <param name="context">A <see cref="RenderingContext"/> being used to render the widget.</param>
		protected override void DrawForeground( RenderingContext context )
		{
			base.DrawForeground( context );

			using( Pen pen = new Pen( context.Renderer.ColorTable.MenuSeparator ) )
			{
				// With graduations shown, the index jumps ahead by Graduations after each primary
				// block. One loop pass then frames one column: the primary block alone and its
				// shade stack as a single rectangle.
				for( int colorIndex = 0; colorIndex < this.Items.Count; colorIndex++ )
				{
					Rectangle rect = this.Items[ colorIndex ].Bounds;
					// Shrink by one pixel so DrawRectangle's right and bottom edges stay inside
					// the item bounds.
					rect.Width--;
					rect.Height--;

					context.Graphics.DrawRectangle( pen, rect );

					if( this.ShowGraduations )
					{
						// Move the frame down past the primary block and its padding gap so it
						// matches the shade stack laid out in LayoutCore.
						rect.Y += this.blockSize.Height + ( INTERNALPADDING * 2 );
						rect.Height = ( this.blockSize.Height * this.Graduations ) - 1;
						context.Graphics.DrawRectangle( pen, rect );

						colorIndex += this.Graduations;
					}
				}
			}

			// Hot items get a double outline: a highlight outer border and a half-white inner
			// border one pixel inside it.
			foreach( WidgetBase item in this.Items )
			{
				if( item.Hot )
				{
					Rectangle rect = item.Bounds;
					rect.Width--;
					rect.Height--;

					using( Pen pen = new Pen( context.Renderer.ColorTable.HighlightColor ) )
					{
						context.Graphics.DrawRectangle( pen, rect );
					}

					rect.Inflate( -1, -1 );
					using( Pen pen = new Pen( DrawingMethods.InterpolateColors( context.Renderer.ColorTable.HighlightColor, Color.White, 0.5f ) ) )
					{
						context.Graphics.DrawRectangle( pen, rect );
					}
				}
			}
		}

		/// <summary>
		/// Provides the logic to layout the widget.
		/// </summary>
		protected override void LayoutCore()
		{
			base.LayoutCore();

			Rectangle layoutBounds = this.BoundsWithoutPadding;
			int left = layoutBounds.X + INTERNALPADDING;

			// This walk follows the column-major order built by RecreateItems. The inner loop
			// advances colorIndex past the shades, so Items.Count must equal Colors.Count *
			// (Graduations + 1) when graduations are shown.
			for( int colorIndex = 0; colorIndex < this.Items.Count; colorIndex++ )
			{
				// Each column starts again at the top, so top is reset for every primary color.
				int top = layoutBounds.Y + INTERNALPADDING;

				( (ColorPickerItem)this.Items[ colorIndex ] ).Layout( new Rectangle( left, top, this.blockSize.Width, this.blockSize.Height ) );

				top += this.blockSize.Height;

				if( this.ShowGraduations )
				{
					top += ( INTERNALPADDING * 2 );

					for( int shadeIndex = 0; shadeIndex < this.Graduations; shadeIndex++ )
					{
						( (ColorPickerItem)this.Items[ ++colorIndex ] ).Layout( new Rectangle( left, top, this.blockSize.Width, this.blockSize.Height ) );
						top += this.blockSize.Height;
					}
				}

				left += this.blockSize.Width + ( INTERNALPADDING * 2 );
			}
		}

		/// <summary>
		/// Provides the logic to measure the size of the widget.
		/// </summary>
		/// <param name="context">A <see cref="RenderingContext"/> being used to render the widget.</param>
		/// <returns>The request size of the widget without the padding.</returns>
		protected override Size MeasureCore( RenderingContext context )
		{
			// The size must agree with LayoutCore. The width is the padding, plus one block per
			// color, plus a gap between neighbouring columns. The height is one block, plus the
			// gap and stack when graduations are shown.
			Size sizeMeasured = Size.Empty;

			sizeMeasured.Width += ( INTERNALPADDING * 2 );
			sizeMeasured.Height += this.blockSize.Height + ( INTERNALPADDING * 2 );

			sizeMeasured.Width += ( this.blockSize.Width * this.colors.Count );

			// Guarded because there are no gaps when there are no colors; Count - 1 would
			// otherwise remove width.
			if( this.Colors.Count > 0 )
				sizeMeasured.Width += ( ( INTERNALPADDING * 2 ) * ( this.colors.Count - 1 ) );

			if( this.ShowGraduations )
				sizeMeasured.Height += ( INTERNALPADDING * 2 ) + ( this.Graduations * this.blockSize.Height );

			return sizeMeasured;
		}

		/// <summary>
		/// Gets a bool indicating whether the specified item can be parented to the container.
		/// </summary>
		/// <param name="item">The <see cref="WidgetBase"/> to test.</param>
		/// <returns>true if the specified item can be parented to the container; otherwise false.</returns>
		protected internal override bool CanParentItem( WidgetBase item )
		{
			// Only swatch items may be parented here, since drawing and layout cast every item to
			// ColorPickerItem.
			return ( item is ColorPickerItem );
		}

		/// <summary>
		/// Gets or sets the number of graduations shown for each color choice.
		/// </summary>
		[Category( "Appearance" )]
		[DefaultValue( 5 )]
		[Description( "Indicates the number of graduations shown for each color choice." )]
		public int Graduations
		{
			get
			{
				return this.graduations;
			}

			set
			{
				// At least one graduation is required. Zero would leave an empty shade frame with
				// a negative height in DrawForeground.
				if( value < 1 )
					throw new ArgumentOutOfRangeException( "value" );

				this.graduations = value;
				this.RecreateItems();
				this.InvalidateMeasure();
			}
		}

		/// <summary>
		/// Gets a <see cref="ColorCollection"/> which represents all the colors available.
		/// </summary>
		[Category( "Data" )]
		[DesignerSerializationVisibility( DesignerSerializationVisibility.Content )]
		public ColorCollection Colors
		{
			get
			{
				return this.colors;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether graduations of the primary color are shown.
		/// </summary>
		[Category( "Appearance" )]
		[DefaultValue( true )]
		[Description( "Indicates whether graduations of the primary color are shown." )]
		public bool ShowGraduations
		{
			get
			{
				return this.showGraduations;
			}

			set
			{
				// Return early when nothing changed, to skip rebuilding the items.
				if( value == this.showGraduations )
					return;

				this.showGraduations = value;
				this.RecreateItems();
				this.InvalidateMeasure( false );
			}
		}

		/// <summary>
		/// Gets or sets the size of a color block within the color picker.
		/// </summary>
		[Category( "Layout" )]
		[DefaultValue( typeof( Size ), "13,13" )]
		[Description( "Indicates the size of each color block." )]
		public Size BlockSize
		{
			get
			{
				return this.blockSize;
			}

			set
			{
				// Changing only the block size needs no rebuild, because the items are sized in
				// LayoutCore.
				this.blockSize = value;
				this.InvalidateMeasure( false );
			}
		}

		/// <summary>
		/// Represents a color in a color picker.
		/// </summary>
		public class ColorPickerItem : WidgetBase
		{
			/// <summary>
			/// Initializes a new instance of the ColorPickerItem class.
			/// The specified color is used for the widgets ForeColor property.
			/// </summary>
			protected internal ColorPickerItem( Color color )
			{
				this.ForeColor = color;
				this.TabStop = true;
			}

			/// <summary>
			///  Provides the logic to execute when the widgets hot state changes.
			/// </summary>
			/// <param name="changeType">A HotStateChangeType representing how the hot state changed.</param>
			protected override void OnHotChanged( HotStateChangeType changeType )
			{
				base.OnHotChanged( changeType );
				this.InvalidateDrawing();
			}

			/// <summary>
			/// Processes mouse up messages for the widget.
			/// </summary>
			/// <param name="e">A MouseEventArgs that contains the event data.</param>
			protected internal override void OnMouseUp( MouseEventArgs e )
			{
				base.OnMouseUp( e );
				this.PerformActivate();
			}

			/// <summary>
			/// Provides the handling to draw the widget in the Normal state.
			/// </summary>
			/// <param name="context">A <see cref="RenderingContext"/> being used to render the widget.</param>
			protected override void DrawBackground( RenderingContext context )
			{
				base.DrawBackground( context );

				using( SolidBrush brush = new SolidBrush( this.ForeColor ) )
				{
					context.Graphics.FillRectangle( brush, this.Bounds );
				}
			}

			/// <summary>
			/// Provides the logic to measure the size of the widget.
			/// </summary>
			/// <param name="context">A <see cref="RenderingContext"/> being used to render the widget.</param>
			/// <returns>The request size of the widget without the padding.</returns>
			protected override Size MeasureCore( RenderingContext context )
			{
				// Swatches report no size of their own; the parent picker places them with
				// explicit bounds in LayoutCore.
				return Size.Empty;
			}
		}
	}

	/// <summary>
	/// Represents a collection of colors specified in a ColorPicker.
	/// </summary>
	public class ColorCollection : CollectionBase
	{
		private ColorPicker colorPicker;
		/// <summary>
		/// While this is set, each single insert skips the rebuild so AddRange rebuilds only once
		/// at the end.
		/// </summary>
		private bool batchAdd;

		/// <summary>
		/// Initializes a new collection of colors.
		/// </summary>
		/// <param name="colorPicker">The <see cref="ColorPicker"/> to associate the collection with.</param>
		internal ColorCollection( ColorPicker colorPicker )
		{
			this.colorPicker = colorPicker;
		}

		/// <summary>
		/// Notifies the ColorPicker that the items in the collection have changed.
		/// </summary>
		private void OnColorsChanged()
		{
			this.colorPicker.RecreateItems();
		}

		/// <summary>
		/// Performs additional custom processes when clearing the contents of the CollectionBase instance.
		/// </summary>
		protected override void OnClearComplete()
		{
			this.OnColorsChanged();
		}

		/// <summary>
		/// Performs additional custom processes when inserting a new element into the CollectionBase instance.
		/// </summary>
		/// <param name="index">The zero-based index at which to insert value.</param>
		/// <param name="value">The new value of the element at index.</param>
		protected override void OnInsertComplete( int index, object value )
		{
			// Individual Add and Insert calls rebuild immediately unless AddRange is in progress.
			if( !this.batchAdd )
				this.OnColorsChanged();
		}

		/// <summary>
		/// Performs additional custom processes when removing an element from the CollectionBase instance.
		/// </summary>
		/// <param name="index">The zero-based index at which value can be found.</param>
		/// <param name="value">The value of the element to remove from index.</param>
		protected override void OnRemoveComplete( int index, object value )
		{
			this.OnColorsChanged();
		}

		/// <summary>
		/// Adds the elements of the specified array to the end of the collection.
		/// </summary>
		/// <param name="colors">An array of colors to add to the collection.</param>
		public void AddRange( Color[] colors )
		{
			this.batchAdd = true;

			foreach( Color color in colors )
				this.Add( color );

			// If an Add throws partway through, this flag stays set and later single inserts no
			// longer trigger a rebuild.
			this.batchAdd = false;
			this.OnColorsChanged();
		}

		/// <summary>
		/// Adds an instance of type Color to the end of the collection.
		/// </summary>
		/// <param name="color">The Color to be added to the end of the collection.</param>
		/// <returns>The zero-based collection index of the newly added element.</returns>
		public int Add( Color color )
		{
			// Add goes through Insert so that OnInsertComplete runs and the picker gets notified.
			int count = this.Count;
			this.Insert( count, color );

			return count;
		}

		/// <summary>
		/// Inserts an element into the collection at the specified index.
		/// </summary>
		/// <param name="index">The zero-based index at which value should be inserted.</param>
		/// <param name="color">The Color to insert.</param>
		public void Insert( int index, Color color )
		{
			this.List.Insert( index, color );
		}

		/// <summary>
		/// Gets the element at the specified index.
		/// </summary>
		public Color this[ int index ]
		{
			get
			{
				return (Color)this.List[ index ];
			}
		}

		/// <summary>
		/// Removes a color from the colors collection.
		/// </summary>
		/// <param name="color">An instance of Color to remove from the collection.</param>
		public void Remove( Color color )
		{
			this.List.Remove( color );
		}

		/// <summary>
		/// Determines whether the specified color exists in the color collection.
		/// </summary>
		/// <param name="color">The Color to locate in the collection. The element to locate can't be a null reference (Nothing in Visual Basic).</param>
		/// <returns>true if the specified Color has been found in the collection; otherwise, false.</returns>
		public bool Contains( Color color )
		{
			return this.List.Contains( color );
		}

		/// <summary>
		/// Returns the index of the first occurrence of the specified color in the colors collection.
		/// </summary>
		/// <param name="color">The Color to locate in the collection. The element to locate can't be a null reference (Nothing in Visual Basic).</param>
		/// <returns>The zero-based index of the first occurrence of the colors value if found; otherwise, -1.</returns>
		public int IndexOf( Color color )
		{
			return this.List.IndexOf( color );
		}

		/// <summary>
		/// Copies the contents of the collection beginning at the specified array starting index.
		/// </summary>
		/// <param name="array">The CollectionBase instance that is the destination of the values copied from collection.</param>
		/// <param name="index">The zero-based index in array at which copying begins.</param>
		public void CopyTo( Color[] array, int index )
		{
			this.List.CopyTo( array, index );
		}
	}
}
