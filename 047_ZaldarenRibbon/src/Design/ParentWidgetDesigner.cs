/*
 * Designer for widgets that own an Items collection. Through the change service it brackets the
 * removal of a direct child with Items changing and changed events. A widget added while the
 * primary selection is this widget or one of its children is inserted before that child or
 * appended. Verbs offer an "Add ..." command for each suggested child type. Dragging runs through
 * OnDraggingWidgetsOver, which checks and records the widgets and an insertion index;
 * DrawAdornments, which tints the widget and draws the marker; and OnStoppedDragging, which moves
 * the widgets or inserts serialized copies in one transaction, using two virtual methods
 * subclasses override to map positions to gaps.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;

namespace Zaldaren.Ribbon.Design
{
    internal class ParentWidgetDesigner : WidgetDesigner
    {
        private DesignerVerbCollection customVerbs;
        /// <summary>
        /// Holds the child whose removal is under way between the Removing and Removed events, so
        /// changed is raised only for a removal whose changing was raised here.
        /// </summary>
        private WidgetBase pendingRemoveWidget;

        /// <summary>
        /// The dotted border is drawn until DrawBorder is set false.
        /// </summary>
        bool drawBorder = true;
        bool draggingOver;
        /// <summary>
        /// Index of the gap the dragged widgets would drop into; -1 hides the marker and is treated
        /// as 0 when committing.
        /// </summary>
        int insertionIndex;
        /// <summary>
        /// Widgets of the drag in progress, kept from the last accepted drag-over until dragging
        /// stops.
        /// </summary>
        WidgetBase[] draggingOverWidgets;

        private IDesignerHost designerHost;
        private IComponentChangeService changeService;
        private ISelectionService selectionService;


        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
            changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            selectionService = (ISelectionService)GetService(typeof(ISelectionService));

            // These handlers are removed again in Dispose, so a disposed designer stops reacting
            // to other components.
            changeService.ComponentAdding += new ComponentEventHandler(OnComponentAdding);
            changeService.ComponentAdded += new ComponentEventHandler(OnComponentAdded);
            changeService.ComponentRemoving += new ComponentEventHandler(OnComponentRemoving);
            changeService.ComponentRemoved += new ComponentEventHandler(OnComponentRemoved);
        }

        void OnComponentRemoved(object sender, ComponentEventArgs e)
        {
            // Only the removal recorded by OnComponentRemoving gets a matching changed event.
            if (e.Component==pendingRemoveWidget)
            {
                pendingRemoveWidget = null;
                RaiseComponentChanged(TypeDescriptor.GetProperties(ParentWidget)["Items"], null, null);
            }
        }

        void OnComponentRemoving(object sender, ComponentEventArgs e)
        {
            if (e.Component is WidgetBase)
            {
                // Only direct children of this widget affect its Items, so other removals are
                // ignored.
                if (((WidgetBase)e.Component).ParentItem == ParentWidget)
                {
                    pendingRemoveWidget = (WidgetBase)e.Component;
                    RaiseComponentChanging(TypeDescriptor.GetProperties(ParentWidget)["Items"]);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
    	    if (disposing)
            {
                changeService.ComponentAdding -= new ComponentEventHandler(OnComponentAdding);
                changeService.ComponentAdded -= new ComponentEventHandler(OnComponentAdded);
                changeService.ComponentRemoving -= new ComponentEventHandler(OnComponentRemoving);
                changeService.ComponentRemoved -= new ComponentEventHandler(OnComponentRemoved);

            }
            base.Dispose(disposing);
        }
        
        private void OnComponentAdding(object sender, ComponentEventArgs e)
        {
        }

        private void OnComponentAdded(object sender, ComponentEventArgs e)
        {
            // Widgets added while DesignerUtilities.CreatingWidget is set are skipped;
            // AddWidgetCore, which creates through DesignerUtilities, inserts its widget itself.
            if (e.Component is WidgetBase && !DesignerUtilities.CreatingWidget)
            {
                // Find WidgetBase user selected
                WidgetBase widget = selectionService.PrimarySelection as WidgetBase;
                // With no widget selected there is no place to put the new one.
                if (widget == null)
                {
                    return;
                }

                // If its this host or its host equals this, then it means the user is creating a component either standalone or 
                // in my immediate container
                if (widget == ParentWidget || widget.ParentItem == ParentWidget)
                {
                    // If we can parent that widget, then we should add it in
                    if (ParentWidget.CanParentItem((WidgetBase)e.Component) && ((WidgetBase)e.Component).CanBeParentedTo(ParentWidget))
                    {
                        RaiseComponentChanging(TypeDescriptor.GetProperties(Component)["Items"]);
                        // Example: with Items [A, B, C] and B selected, index becomes 1 and the
                        // new widget lands between A and B; with this widget itself selected,
                        // index stays 3 and it is appended.
                        int index = ParentWidget.Items.Count;
                        if (widget.ParentItem == ParentWidget)
                        {
                            index = ParentWidget.Items.IndexOf(widget);
                        }
                        ParentWidget.Items.Insert(index, (WidgetBase)e.Component);
                        RaiseComponentChanged(TypeDescriptor.GetProperties(Component)["Items"], null, null);
                    }
                }
            }
        }

        public override ICollection AssociatedComponents
        {
            get
            {
                // Children count as associated, so GetAssociatedComponents gathers them when this
                // widget is copied.
                return ParentWidget.Items;
            }
        }

        internal protected override void OnSetCursor(System.Drawing.Point position)
        {
            // The default cursor is shown everywhere over the widget.
            Cursor.Current = Cursors.Default;
        }

        #region Overrides

        public override void DrawAdornments(RenderingContext context)
        {
            base.DrawAdornments(context);
            // During an accepted drag the widget is tinted translucent yellow, and the marker is
            // drawn when an insertion index exists.
            if (DraggingOver)
            {
                using (SolidBrush brush = new SolidBrush(Color.FromArgb(75, Color.Yellow)))
                    context.Graphics.FillRectangle(brush, SelectionBounds);
                if (insertionIndex != -1)
                {
                    Rectangle bounds = GetMarkerBoundsFromInsertionIndex(insertionIndex);
                    FillMarkerRectangle(context.Graphics, bounds);
                }
            }
            Rectangle widgetBounds = Widget.BoundsWithoutPadding;
            // Shrinking by one pixel keeps the dotted border inside the widget, since
            // DrawRectangle covers one pixel more than the rectangle's width and height.
            widgetBounds.Width--;
            widgetBounds.Height--;
            if (DrawBorder)
            {
                using (Pen pen = new Pen(Color.FromArgb(70, Color.Black)))
                {
                    pen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
                    context.Graphics.DrawRectangle(pen, widgetBounds);
                }
            }
        }

        public override DesignerVerbCollection Verbs
        {
            get
            {
                if (customVerbs == null)
                {
                    customVerbs = new DesignerVerbCollection();
                    // One verb per suggested child type, built once and cached.
                    foreach (Type type in ParentWidget.SuggestedChildTypes)
                    {
                        string name = "Add " + type.Name;
                        DescriptionAttribute[] descriptions = type.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];
                        // A single DescriptionAttribute declared on the type itself replaces the
                        // type name, so the verb reads "Add " followed by that description.
                        if (descriptions.Length == 1)
                        {
                            name = "Add " + descriptions[0].Description;
                        }
                        customVerbs.Add(new TypeDesignerVerb(name, type, OnAddWidget));
                    }
                    base.Verbs.AddRange(customVerbs);
                }
                return base.Verbs;
            }
        }

        void OnAddWidget(object sender, EventArgs e)
        {
            TypeDesignerVerb verb = (TypeDesignerVerb)sender;
            AddWidgetCore(verb.Type);
        }

        protected void AddWidgetCore(Type widgetType)
        {
            DesignerTransaction transaction = designerHost.CreateTransaction("Add " + widgetType.Name);
            // The widget is created and its designer fills in defaults before it joins Items; the
            // selection is left unchanged.
            WidgetBase widget = DesignerUtilities.CreateWidget(widgetType, designerHost);
            ((ComponentDesigner)designerHost.GetDesigner(widget)).OnSetComponentDefaults();
                           
            RaiseComponentChanging(TypeDescriptor.GetProperties(Component)["Items"]);
            ParentWidget.Items.Add(widget);
            RaiseComponentChanged(TypeDescriptor.GetProperties(Component)["Items"], null, null);
            transaction.Commit();
        }

        #endregion

        #region Private Properties

        protected bool DrawBorder
        {
            get { return drawBorder; }
            set
            {
                drawBorder = value;
                // Redrawing applies the new setting; before a component is attached there is
                // nothing to redraw.
                if (Widget != null)
                {
                    Widget.InvalidateDrawing();
                }
            }
        }

        private ParentWidgetBase ParentWidget
        {
            get { return Component as ParentWidgetBase; }
        }

        #endregion

        /// <summary>
        /// The base returns an empty rectangle, for which FillMarkerRectangle draws nothing; only a
        /// rectangle 4 pixels wide or high produces a marker.
        /// </summary>
        protected virtual Rectangle GetMarkerBoundsFromInsertionIndex(int index)
        {
            return Rectangle.Empty;
        }

        /// <summary>
        /// The base puts dropped widgets at index 0; an override can map the pointer to a gap
        /// between items.
        /// </summary>
        protected virtual int GetInsertionIndexFromPoint(Point position)
        {
            return 0;
        }

        void FillMarkerRectangle(Graphics graphics, Rectangle bounds)
        {
            // A 4-pixel-wide rectangle gives a vertical bar with two-line caps that taper at top
            // and bottom; a 4-pixel-high one gives the horizontal form; any other size draws
            // nothing.
            if (bounds.Width == 4)
            {
                graphics.DrawLine(SystemPens.ControlText, bounds.X + 2, bounds.Y, bounds.X + 2, bounds.Bottom - 1);
                graphics.DrawLine(SystemPens.ControlText, bounds.X, bounds.Y, bounds.Right, bounds.Y);
                graphics.DrawLine(SystemPens.ControlText, bounds.X + 1, bounds.Y + 1, bounds.Right - 1, bounds.Y + 1);
                graphics.DrawLine(SystemPens.ControlText, bounds.X, bounds.Bottom - 1, bounds.Right, bounds.Bottom - 1);
                graphics.DrawLine(SystemPens.ControlText, bounds.X + 1, bounds.Bottom - 2, bounds.Right - 1, bounds.Bottom - 2);
            }
            else if (bounds.Height == 4)
            {
                graphics.DrawLine(SystemPens.ControlText, bounds.X, bounds.Y + 2, bounds.Right - 1, bounds.Y + 2);
                graphics.DrawLine(SystemPens.ControlText, bounds.X, bounds.Y, bounds.X, bounds.Bottom);
                graphics.DrawLine(SystemPens.ControlText, bounds.X + 1, bounds.Y + 1, bounds.X + 1, bounds.Bottom - 1);
                graphics.DrawLine(SystemPens.ControlText, bounds.Right - 1, bounds.Y, bounds.Right - 1, bounds.Bottom);
                graphics.DrawLine(SystemPens.ControlText, bounds.Right - 2, bounds.Y + 1, bounds.Right - 2, bounds.Bottom - 1);
            }
        }

        internal protected override bool OnDraggingWidgetsOver(WidgetBase[] widgets, Point position)
        {
            foreach (WidgetBase widget in widgets)
            {
                // Parenting must be allowed in both directions for every widget; one refusal
                // rejects the whole drag and leaves the earlier drag state untouched.
                if (!ParentWidget.CanParentItem(widget) || !widget.CanBeParentedTo(ParentWidget))
                {
                    return false;
                }
            }
            draggingOverWidgets = widgets;
            insertionIndex = GetInsertionIndexFromPoint(position);
            DraggingOver = true;
            // Invalidating even when DraggingOver was already true redraws the marker at its new
            // index.
            Widget.InvalidateDrawing();
            return true;
        }

        internal protected override void OnStoppedDragging(bool cancel, bool copy)
        {
            if (!cancel)
            {
                // A copy drag commits with move false; a cancelled drag only clears the drag
                // state.
                CommitDragOperation(draggingOverWidgets, insertionIndex, !copy);
            }
            draggingOverWidgets = null;
            DraggingOver = false;
        }

        bool DraggingOver
        {
            get { return draggingOver; }
            set
            {
                // Redraw only when the flag actually changes.
                if (value != draggingOver)
                {
                    draggingOver = value;
                    Widget.InvalidateDrawing();
                }
            }
        }

        protected void CommitDragOperation(WidgetBase[] widgets, int index, bool move)
        {
            // Moving a single child of this widget into a gap next to itself does nothing.
            // Example: with [A, B, C], moving B (index 1) to gap 2 gives newIndex 1, its own
            // place, so it returns; gap 3 gives newIndex 2 and the move proceeds.
            if (move && widgets.Length == 1 && ParentWidget.Items.Contains(widgets[0]))
            {
                int currentIndex = ParentWidget.Items.IndexOf(widgets[0]);
                int newIndex = index;
                if (currentIndex < newIndex)
                {
                    newIndex--;
                }
                if (currentIndex == newIndex)
                {
                    return;
                }
            }
            if (index == -1)
            {
                index = 0;
            }
            InsertItems(widgets, index, move);
        }

        void InsertItems(WidgetBase[] widgets, int index, bool move)
        {
            // Moves and copies alike run in one transaction so they undo as a single step.
            DesignerTransaction transaction = designerHost.CreateTransaction("Move Items");
            if (move)
            {
                foreach (WidgetBase widget in widgets)
                {
                    // Each moved widget that sits before the gap in this widget shifts the gap
                    // down by one. Example: moving A from [A, B, C, D] to gap 3 makes index 2;
                    // after removal [B, C, D] it is inserted at 2, giving [B, C, A, D].
                    if (ParentWidget.Items.Contains(widget) && ParentWidget.Items.IndexOf(widget) < index)
                    {
                        index--;
                    }
                    // Remove widget from its current collection
                    ParentWidgetBase parent = (ParentWidgetBase)widget.ParentItem;
                    // Each moved widget's ParentItem must be a ParentWidgetBase; the change
                    // service is called directly because that parent may be a component other than
                    // this one.
                    this.changeService.OnComponentChanging(parent, TypeDescriptor.GetProperties(parent)["Items"]);
                    parent.Items.Remove(widget);
                    this.changeService.OnComponentChanged(parent, TypeDescriptor.GetProperties(parent)["Items"], null, null);
                }
            }

            if (!move)
            {
                // Copies are made by serializing the widgets with everything their designers
                // associate with them, such as a menu item's popup, then deserializing new
                // instances and adding each to the host container.
                IDesignerSerializationService dsz = (IDesignerSerializationService)GetService(typeof(IDesignerSerializationService));
                ICollection selectedCopyComponents = this.GetCopyComponents(widgets);
                object serialized = dsz.Serialize(selectedCopyComponents);
                ICollection deserializedObjects = dsz.Deserialize(serialized);
                foreach (IComponent obj in deserializedObjects)
                {
                    this.designerHost.Container.Add(obj);
                }
                // Only top-level copies are inserted; nested copies stay attached to their
                // deserialized parents or hosts.
                widgets = GetTopLevelWidgets(deserializedObjects);
            }
            // Now add the widget to its new collection
            for (int i = widgets.Length - 1; i >= 0; i--)
            {
                // Inserting from the last widget to the first at one index keeps their order: [X,
                // Y] at index 1 goes in as Y, then X, leaving X before Y.
                WidgetBase widget = widgets[i];
                RaiseComponentChanging(TypeDescriptor.GetProperties(ParentWidget)["Items"]);
                ParentWidget.Items.Insert(index, widget);
                RaiseComponentChanged(TypeDescriptor.GetProperties(ParentWidget)["Items"], null, null);
            }
            transaction.Commit();
        }

        WidgetBase[] GetTopLevelWidgets(ICollection widgets)
        {
            ArrayList topLevelWidgets = new ArrayList();
            foreach (WidgetBase widget in widgets)
            {
                // A widget counts as top-level when it has no parent item and, for a popup, no
                // popup host either.
                if (widget.ParentItem == null)
                {
                    Popup popup = widget as Popup;
                    if (popup != null)
                    {
                        if (popup.PopupHost == null)
                            topLevelWidgets.Add(widget);
                    }
                    else
                    {
                        topLevelWidgets.Add(widget);
                    }
                }
            }
            return (WidgetBase[])topLevelWidgets.ToArray(typeof(WidgetBase));
        }

        ICollection GetCopyComponents(WidgetBase[] widgets)
        {
            ArrayList components = new ArrayList();
            foreach (IComponent widget in widgets)
            {
                components.Add(widget);
                // Each widget's associated components are appended right after it.
                this.GetAssociatedComponents(widget, components);
            }
            return components;
        }

        void GetAssociatedComponents(IComponent component, ArrayList components)
        {
            ComponentDesigner designer = designerHost.GetDesigner(component) as ComponentDesigner;
            if (designer != null)
            {
                foreach (IComponent obj in designer.AssociatedComponents)
                {
                    // Unsited components are skipped, and the Contains check keeps out duplicates
                    // and ends the recursion on cycles.
                    if ((obj.Site != null) && !components.Contains(obj))
                    {
                        components.Add(obj);
                        this.GetAssociatedComponents(obj, components);
                    }
                }
            }
        }

        void AddWidgetToDesignSurface(WidgetBase widget)
        {
            // Adds the widget, then recursively its children and its popup with that popup's
            // contents, to the host container.
            designerHost.Container.Add(widget);
            ParentWidgetBase parent = widget as ParentWidgetBase;
            if (parent != null)
            {
                foreach (WidgetBase child in parent.Items)
                {
                    AddWidgetToDesignSurface(child);
                }
            }
            IPopupWidgetHost hasPopup = widget as IPopupWidgetHost;
            if (hasPopup != null && hasPopup.PopupWidget != null)
            {
                AddWidgetToDesignSurface(hasPopup.PopupWidget);
            }
        }
    }
}
