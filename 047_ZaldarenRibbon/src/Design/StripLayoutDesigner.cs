using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;


namespace Zaldaren.Ribbon.Design
{

	/// <summary>
	/// Designer for strip layout widgets.
	/// </summary>
	internal class StripLayoutDesigner : ParentWidgetDesigner
	{

		DesignerVerbCollection		customVerbs;
		IDesignerHost				designerHost;
		IComponentChangeService		changeService;
		ISelectionService			selectionService;


		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		/// <param name="component">The widget to edit with this designer.</param>
		public override void Initialize(IComponent component) 
		{
			base.Initialize (component);

			this.designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
			this.changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
			this.selectionService = (ISelectionService)GetService(typeof(ISelectionService));			
		}			



		protected override int GetInsertionIndexFromPoint (Point position)
		{
			int index = (WidgetStrip.Items.Count == 0 ? -1 : 0);

			foreach (WidgetBase widget in WidgetStrip.Items)
			{
				if (widget.Visible && widget.Site != null)
				{
					Rectangle bounds = widget.Bounds;
					Rectangle boundsWithSpacing = bounds;
					if (WidgetStrip.LayoutDirection == LayoutDirection.Vertical)
						boundsWithSpacing.Height += WidgetStrip.ItemSpacing;
					else
					{
						boundsWithSpacing.Width += WidgetStrip.ItemSpacing;
						if (WidgetStrip.RightJustified)
							boundsWithSpacing.X -= WidgetStrip.ItemSpacing;
					}

					if (bounds.Contains(position) || boundsWithSpacing.Contains(position))
					{
						index = WidgetStrip.Items.IndexOf(widget);
						if (WidgetStrip.LayoutDirection == LayoutDirection.Vertical)
						{
							if (position.Y > bounds.Y + bounds.Height / 2)
								index++;
						}
						else
						{
							if (WidgetStrip.RightJustified)
							{
								if (position.X < bounds.X + bounds.Width / 2)
									index++;
							}
							else
							{
								if (position.X > bounds.X + bounds.Width / 2)
									index++;
							}
						}
						break;
					}
				}
			}

			return index;
		}



		/// <summary>
		/// Sets the default properties of the widget.
		/// </summary>
		[System.Obsolete]
		public override void OnSetComponentDefaults  ()
		{
			base.OnSetComponentDefaults ();

			if (!(this.Widget is Zaldaren.Ribbon.Items.Containers.Strips.RibbonChunk) && !(this.Widget is Zaldaren.Ribbon.Items.Containers.Strips.QuickAccessToolBar) && !(this.Widget is Zaldaren.Ribbon.Items.Menuing.Popup))
				SetDefaultGenerateMember();
		}



		/// <summary>
		/// Gets the designer verbs supplied by the designer.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				if (this.customVerbs == null && AllowPlaceInStrip)
				{
					this.customVerbs  = new DesignerVerbCollection();
					this.customVerbs.Add(new DesignerVerb("Place in Strip", new EventHandler(OnPlaceInStrip)));
					base.Verbs.AddRange(this.customVerbs);
				}

				return base.Verbs;
			}
		}


		void OnPlaceInStrip (object sender, EventArgs e)
		{
			IUIService uiService = (IUIService)GetService(typeof(IUIService));
			string message = "This will replace the selected strip with a new strip, containing only the old strip. This allows you to go back and add more strips along the same line as the old strip.\r\n\r\nAfter doing this, the new strip will become selected.\r\n\r\nDo you wish to continue?";
			if (MessageBox.Show(uiService.GetDialogOwnerWindow(), message, "SandRibbon", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) != DialogResult.Yes)
				return;

			DesignerTransaction transaction = this.designerHost.CreateTransaction ("Place in Strip");
			try
			{

			// remove the old control from its parent
			ParentWidgetBase oldParent = WidgetStrip.ParentItem;
			int index = oldParent.Items.IndexOf(WidgetStrip);
			changeService.OnComponentChanging(oldParent, TypeDescriptor.GetProperties(oldParent)["Items"]);
			oldParent.Items.Remove(WidgetStrip);
			changeService.OnComponentChanged(oldParent, TypeDescriptor.GetProperties(oldParent)["Items"], null, null);

			// create the new chunk and add the control to it
			StripLayout newParent = (StripLayout)DesignerUtilities.CreateWidget(typeof(StripLayout), this.designerHost);
			ComponentDesigner designer = (ComponentDesigner)this.designerHost.GetDesigner(newParent);
			designer.OnSetComponentDefaults();
			changeService.OnComponentChanging(newParent, TypeDescriptor.GetProperties(newParent)["Items"]);
			newParent.Items.Add(WidgetStrip);
			changeService.OnComponentChanged(newParent, TypeDescriptor.GetProperties(newParent)["Items"], null, null);

			// insert the new chunk
			changeService.OnComponentChanging(oldParent, TypeDescriptor.GetProperties(oldParent)["Items"]);
			oldParent.Items.Insert(index, newParent);
			changeService.OnComponentChanged(oldParent, TypeDescriptor.GetProperties(oldParent)["Items"], null, null);

			// commit the transaction and select the new widget			
			transaction.Commit();
			this.selectionService.SetSelectedComponents(new object[] { newParent }, SelectionTypes.Replace);
			}
			finally
			{
				if (!transaction.Committed)
					transaction.Cancel();
			}
		}



		/// <summary>
		/// Gets the bounds of the insertion marker, based on the specified insertion index.
		/// </summary>
		/// <param name="insertionIndex">The index to compute the marker bounds for.</param>
		/// <returns>The bounds of the insertion marker.</returns>
		protected override Rectangle GetMarkerBoundsFromInsertionIndex(int insertionIndex)
		{
			Rectangle layoutBounds = WidgetStrip.BoundsWithoutPadding;
			int spacing = WidgetStrip.ItemSpacing / 2;

			if (WidgetStrip.LayoutDirection == LayoutDirection.Vertical)
			{
				if (insertionIndex < WidgetStrip.Items.Count)
					layoutBounds = new Rectangle (layoutBounds.X, WidgetStrip.Items[insertionIndex].Bounds.Y - 2 - spacing, layoutBounds.Width, 4);
				else
					layoutBounds = new Rectangle (layoutBounds.X, WidgetStrip.Items[insertionIndex - 1].Bounds.Bottom + spacing - 2, layoutBounds.Width, 4);
			}
			else
			{
				if (WidgetStrip.RightJustified)
				{
					if (insertionIndex < WidgetStrip.Items.Count)
						layoutBounds = new Rectangle (WidgetStrip.Items[insertionIndex].Bounds.Right + spacing - 2, layoutBounds.Y, 4, layoutBounds.Height);
					else
						layoutBounds = new Rectangle (WidgetStrip.Items[insertionIndex - 1].Bounds.X - 3 - spacing, layoutBounds.Y, 4, layoutBounds.Height);
				}
				else
				{
					if (insertionIndex < WidgetStrip.Items.Count)
						layoutBounds = new Rectangle (WidgetStrip.Items[insertionIndex].Bounds.X - 3 - spacing, layoutBounds.Y, 4, layoutBounds.Height);
					else
						layoutBounds = new Rectangle (WidgetStrip.Items[insertionIndex - 1].Bounds.Right + spacing - 2, layoutBounds.Y, 4, layoutBounds.Height);
				}
			}

			return layoutBounds;
		}



		bool drawArrow = true;

		/// <summary>
		/// Gets or sets whether the designer should draw a direction arrow.
		/// </summary>
		protected bool DrawArrow
		{
			get { return drawArrow; }
			set
			{
				drawArrow = value;
				if (Widget != null)
					Widget.InvalidateDrawing();
			}
		}

		bool allowPlaceInStrip = true;

		/// <summary>
		/// Gets or sets whether the 'Place in Strip' verb should be allowed.
		/// </summary>
		protected bool AllowPlaceInStrip
		{
			get { return allowPlaceInStrip; }
			set { allowPlaceInStrip = value;  }
		}




		public override void DrawAdornments(Rendering.RenderingContext context)
		{
			base.DrawAdornments (context);


			// get the vertical and horizontal drawing widths
			Rectangle adornerBounds = Widget.BoundsWithoutPadding;
			adornerBounds.Width--;
			adornerBounds.Height--;

				// draw the direction arrow
			if (DrawArrow)
			{
				SmoothingMode original = context.Graphics.SmoothingMode;
				context.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
				using (Pen pen = new Pen(Color.FromArgb(50, Color.Magenta)))
				{
					// prepare the arrow pen
					CustomLineCap arrow = new AdjustableArrowCap(4, 2, true);
					pen.EndCap = System.Drawing.Drawing2D.LineCap.Custom;
					pen.CustomEndCap = arrow;
					
					if (WidgetStrip.LayoutDirection == LayoutDirection.Vertical)
						context.Graphics.DrawLine(pen, adornerBounds.X + adornerBounds.Width / 2, adornerBounds.Y + 1, adornerBounds.X + adornerBounds.Width / 2, adornerBounds.Bottom - 1);
					else
					{
						if (WidgetStrip.RightJustified)
							context.Graphics.DrawLine(pen, adornerBounds.Right - 1, adornerBounds.Y + adornerBounds.Height / 2, adornerBounds.X + 1, adornerBounds.Y + adornerBounds.Height / 2);
						else
							context.Graphics.DrawLine(pen, adornerBounds.X + 1, adornerBounds.Y + adornerBounds.Height / 2, adornerBounds.Right - 1, adornerBounds.Y + adornerBounds.Height / 2);
					}
					arrow.Dispose();
				}
					
				context.Graphics.SmoothingMode = original;
			}
		}




		StripLayout WidgetStrip
		{
			get { return (this.Component as StripLayout); }
		}


	}
}
