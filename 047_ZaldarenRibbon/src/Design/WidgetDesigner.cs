using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;

using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;


namespace Zaldaren.Ribbon.Design
{

	/// <summary>
	/// Designer for the SandRibbon widgets.
	/// </summary>
	internal class WidgetDesigner : ComponentDesigner, IAdorner
	{

		#region Member Variables

		/// <summary>
		/// Indicates whether the currently edited item is selected.
		/// </summary>
		bool		selected = false;

		DesignerVerbCollection		customVerbs = null;

		/// <summary>
		/// Indicates whether dragging this widget around with the designer is allowed.
		/// </summary>
		bool		enableDrag = true;

		/// <summary>
		/// Indicates the starting point of a drag operation.
		/// </summary>
		Point		dragStartPoint;

		IComponentChangeService		changeService;
		ISelectionService			selectionService;
		IDesignerHost				designerHost;

		#endregion Member Variables


		#region Initialization

		/// <summary>
		/// Initializes the designer with the specified component.
		/// </summary>
		/// <param name="component">The widget to edit with this designer.</param>
		public override void Initialize(IComponent component) 
		{
			base.Initialize (component);

			if (!(component is WidgetBase))
				SandRibbonLanguage.ShowCachedAssemblyError (component.GetType().Assembly, this.GetType().Assembly);


			Widget.Adorner = this;

			selectionService = (ISelectionService)GetService(typeof(ISelectionService));
			designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
			changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));

			selectionService.SelectionChanged += new EventHandler(OnSelectionChanged);
			changeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
			Visible = Widget.Visible;
			Widget.Visible = true;
			Enabled = Widget.Enabled;
			Widget.Enabled = true;

		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.selectionService.SelectionChanged -= new EventHandler(OnSelectionChanged);
				this.changeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
				Widget.Adorner = null;
			}
			
			base.Dispose (disposing);
		}


		/// <summary>
		/// Sets the GenerateMember extender property to false for this control.
		/// </summary>
		protected void SetDefaultGenerateMember()
		{
			// get the extender service
			IExtenderListService extenderListService = (IExtenderListService)GetService (typeof(IExtenderListService));
			foreach (IExtenderProvider service in extenderListService.GetExtenderProviders())
			{
				if (service.GetType().FullName == "System.ComponentModel.Design.Serialization.CodeDomDesignerLoader+ModifiersExtenderProvider")
				{
					MethodInfo info = service.GetType().GetMethod ("SetGenerateMember", BindingFlags.Public | BindingFlags.Instance);
					if (info != null)
						info.Invoke (service, new object[] { Component, false });
					return;
				}
			}
		}



		private void OnComponentRemoving(object sender, ComponentEventArgs e)
		{
			if (e.Component == Component)
			{
				// first re-select our parent
				ParentWidgetBase parent = Widget.ParentItem;
				if (parent != null && parent.Site != null)
					selectionService.SetSelectedComponents (new object[] { parent }, SelectionTypes.Replace);
			}
		}

		#endregion Initialization




		#region Mouse Handling

		/// <summary>
		/// Handles the mouse-down event for the WidgetBase.
		/// </summary>
		/// <param name="position">Position of the mouse relative to the hosting control.</param>
		protected internal virtual void OnMouseDown (Point position)
		{
			this.selectionService.SetSelectedComponents(new object[] {Widget}, SelectionTypes.MouseDown | SelectionTypes.Click);
			dragStartPoint = position;
		}

		/// <summary>
		/// Handles the mouse-move event for the WidgetBase.
		/// </summary>
		/// <param name="position">Position of the mouse relative to the hosting control.</param>
		protected internal virtual void OnMouseMove (Point position)
		{
			Rectangle allowedBounds = new Rectangle (dragStartPoint, Size.Empty);
			allowedBounds.Inflate (SystemInformation.DragSize.Width, SystemInformation.DragSize.Height);

			if (!allowedBounds.Contains (position) && EnableDrag)
				StartDragOperation();
		}







		#region Drag Handling

		/// <summary>
		/// Indicates whether dragging this widget around with the designer is allowed.
		/// </summary>
		protected bool EnableDrag
		{
			get { return enableDrag; }
			set { enableDrag = value; }
		}

		/// <summary>
		/// Fired when the user is dragging the widge around in the design surface.
		/// </summary>
		/// <param name="widgets">Widgets being dragged.</param>
		/// <param name="position">Position of the mouse relative to the hosting control.</param>
		protected internal virtual bool OnDraggingWidgetsOver (WidgetBase[] widgets, Point position)
		{
			if (Widget.ParentItem != null && Widget.ParentItem.Site != null)
			{
				// give the event to our parent instead
				WidgetDesigner designer = (WidgetDesigner)designerHost.GetDesigner (Widget.ParentItem);
				return designer.OnDraggingWidgetsOver (widgets, position);
			}
			else
				return false;
		}

		/// <summary>
		/// Fired when the user is done dragging around the widget.
		/// </summary>
		/// <param name="cancel">Indicates whether the operation was cancelled.</param>
		/// <param name="copy">Indicates whether to copy instead of move the widget.</param>
		protected internal virtual void OnStoppedDragging (bool cancel, bool copy)
		{
            if (Widget.ParentItem == null || Widget.ParentItem.Site == null)
                return;
			//give the event to our parent instead
			WidgetDesigner designer = (WidgetDesigner)designerHost.GetDesigner (Widget.ParentItem);
			designer.OnStoppedDragging (cancel, copy);
		}


		/// <summary>
		/// Starts the drag/drop operation.
		/// </summary>
		private void StartDragOperation ()
		{
			// make sure all selected components are widgets
			foreach (object obj in this.selectionService.GetSelectedComponents())
			{
                if (!(obj as IComponent is WidgetBase))
                {
                    return;
                }
			}				

			// create the array of dragged widgets
			WidgetBase[] dragWidgets = new WidgetBase [this.selectionService.SelectionCount];
			this.selectionService.GetSelectedComponents().CopyTo (dragWidgets, 0);
			
			if (dragWidgets[0].HostControl != null)
                dragWidgets[0].HostControl.DoDragDrop (dragWidgets, DragDropEffects.Move | DragDropEffects.Copy);
		}

		#endregion Drag Handling






		/// <summary>
		/// Handles the mouse-up event for the WidgetBase.
		/// </summary>
		/// <param name="position">Position of the mouse relative to the hosting control.</param>
		protected internal virtual void OnMouseUp (Point position)
		{
			
		}
		



		/// <summary>
		/// Sets the appropriate cursor for the specified position
		/// </summary>
		/// <param name="position">The mouse position.</param>
		protected internal virtual void OnSetCursor (Point position)
		{
			Cursor.Current = Cursors.SizeAll;
		}


		#endregion Mouse Handling








		#region Verb Handling

		/// <summary>
		/// Gets the designer verbs supplied by the designer.
		/// </summary>
		public override DesignerVerbCollection Verbs
		{
			get
			{
				if (this.customVerbs == null)
				{
					this.customVerbs  = new DesignerVerbCollection();

					// create the create shortcut verb
					DesignerVerb createShortcut = new DesignerVerb ("Create Shortcut", new EventHandler(OnCreateShortcut));
					createShortcut.Visible = QuickAccessToolBar.CanCreateShortcut(Widget);

					// add the new verbs
					this.customVerbs.Add (new DesignerVerb("Select Parent", new EventHandler(OnSelectParent)));
					this.customVerbs.Add (createShortcut);
					base.Verbs.AddRange(this.customVerbs);
				}

				return base.Verbs;
			}
		}


		#region Verbs

		private void OnCreateShortcut (object sender, EventArgs e)
		{
			IUIService uiService = (IUIService)GetService(typeof(IUIService));


			// get the first available quick access toolbar
			QuickAccessToolBar toolbar = null;
			Zaldaren.Ribbon.Controls.Ribbon ribbon = null;
			foreach (IComponent component in designerHost.Container.Components)
			{
				ribbon = component as Zaldaren.Ribbon.Controls.Ribbon;
				if (ribbon != null && ribbon.ToolBar != null)
				{
					toolbar = ribbon.ToolBar;
					break;
				}
			}
			
			// show an error if no toolbar was found
			if (toolbar == null)
			{
				MessageBox.Show (uiService.GetDialogOwnerWindow(), "You must add a quick access toolbar to your ribbon before you can create shortcuts.", "Create Shortcut", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}
			else if (toolbar.ContainsShortcutTo (Widget))
			{
				MessageBox.Show (uiService.GetDialogOwnerWindow(), "A shortcut to the specified item already exists in the quick access toolbar.", "Create Shortcut", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				return;
			}

			DesignerTransaction transaction = this.designerHost.CreateTransaction ("Create Shortcut");
			try
			{
				// create the shortcut widget
				Zaldaren.Ribbon.Items.Shortcut shortcut = (Zaldaren.Ribbon.Items.Shortcut)DesignerUtilities.CreateWidget (typeof(Zaldaren.Ribbon.Items.Shortcut), this.designerHost);
				ComponentDesigner designer = (ComponentDesigner)this.designerHost.GetDesigner(shortcut);
				designer.OnSetComponentDefaults();

				// set the target
				changeService.OnComponentChanging(shortcut, TypeDescriptor.GetProperties(shortcut)["Target"]);
				shortcut.Target = this.Widget;
				changeService.OnComponentChanged(shortcut, TypeDescriptor.GetProperties(shortcut)["Target"], null, null);
			
				// add it to the parent's collection
				changeService.OnComponentChanging(toolbar, TypeDescriptor.GetProperties(toolbar)["Items"]);
				toolbar.Items.Add (shortcut);
				changeService.OnComponentChanged(toolbar, TypeDescriptor.GetProperties(toolbar)["Items"], null, null);

				transaction.Commit();
			}
			catch
			{
				transaction.Cancel();
				throw;
			}				
		}

		private void OnSelectParent (object sender, EventArgs e)
		{
			if (Widget.ParentItem != null && Widget.ParentItem.Site != null)
				this.selectionService.SetSelectedComponents (new object[] { Widget.ParentItem } , SelectionTypes.MouseDown | SelectionTypes.Click);
			else if (Widget.HostControl != null && Widget.HostControl.Site != null)
				this.selectionService.SetSelectedComponents (new object[] { Widget.HostControl } , SelectionTypes.MouseDown | SelectionTypes.Click);
		}

		#endregion Verbs

		#endregion Verb Handling





		#region Non-Browsable Properties

		/// <summary>
		/// Gets or sets the Visible property of the component.
		/// </summary>
		public bool Visible
		{
			get { return (bool)ShadowProperties["Visible"]; }
			set { ShadowProperties["Visible"] = value; }
		}

		/// <summary>
		/// Gets or sets the Enabled property of the component.
		/// </summary>
		public bool Enabled
		{
			get { return (bool)ShadowProperties["Enabled"]; }
			set { ShadowProperties["Enabled"] = value; }
		}

		#endregion Non-Browsable Properties





		#region Drawing


		/// <summary>
		/// Called to draw any additional adornments.
		/// </summary>
		/// <param name="context">A RenderingContext object that contains the rendered update region and the Graphics methods.</param>
		public virtual void DrawAdornments (RenderingContext context)
		{
			if (selected && Widget.ParentItem != null)
			{
				using (SolidBrush brush = new SolidBrush(Color.FromArgb(50, SystemColors.Highlight)))
				{
					context.Graphics.FillRectangle (brush, SelectionBounds);
				}

				using (Pen pen = new Pen (SystemColors.Highlight))
				{
					Rectangle bounds = SelectionBounds;
					bounds.Width--;
					bounds.Height--;
					context.Graphics.DrawRectangle (pen, bounds);
				}
			}
		}






		#region Properties

		protected Rectangle SelectionBounds
		{
			get
			{
				Rectangle bounds = Widget.Bounds;
				if (Widget.Padding.Left < 2 && Widget.Padding.Top < 2 && Widget.Padding.Right < 2 && Widget.Padding.Bottom < 2)
				{
					bounds.Inflate (2, 2);
				}
				
				return bounds;
			}
		}

		#endregion Properties





		/// <summary>
		/// Handles the SelectionChanged event of the ISelectionService interface
		/// </summary>
		private void OnSelectionChanged(object sender, EventArgs e)
		{
			bool isSelected = selectionService.GetComponentSelected(Component);
			if (isSelected != selected)
			{
				selected = isSelected;
				Widget.InvalidateDrawing();
			}
		}



		#endregion 






		#region Properties

		/// <summary>
		/// Gets the widget being edited with this designer.
		/// </summary>
		public WidgetBase Widget
		{
			get { return (this.Component as WidgetBase); }
		}

		# endregion Properties





		#region Shadow Properties
		
		/// <summary>
		/// Removes properties that should never appear in the designer property grid.
		/// </summary>
		/// <param name="properties">The current set of properties for the component as an IDictionary of name/Value pairs. </param>
		protected override void PreFilterProperties(IDictionary properties)
		{
			base.PreFilterProperties (properties);


			// repair non-browsable properties
			string[] nonBrowsableProperties = new string [] { "Visible", "Enabled" };
			foreach (string prop in nonBrowsableProperties)
			{					
				PropertyDescriptor descriptor = (PropertyDescriptor)properties[prop];
				if (descriptor != null)
					properties[prop] = TypeDescriptor.CreateProperty (typeof(WidgetDesigner), descriptor);
			}
		}

		#endregion Shadow Properties

	}
}
