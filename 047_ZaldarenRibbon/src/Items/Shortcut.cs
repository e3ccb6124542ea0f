using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

using Zaldaren.Ribbon.Design;

using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Ribbon.Items.Containers.Strips;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.Resources;

namespace Zaldaren.Ribbon.Items
{
    /// <summary>
    /// Represents a shortcut placed in the quick access toolbar that acts as a copy of an original widget.
    /// </summary>
    [Designer(typeof (ShortcutDesigner))]
    public sealed class Shortcut : Button, ICustomTypeDescriptor, IShortcut
    {
        private WidgetBase target;
        /// <summary>
        /// While true, the guarded setters below accept values. ShortcutBinding sets it only around
        /// copying the target's state, and always resets it to false in a finally block.
        /// </summary>
        internal bool ChangingInternalProperty
        {
            get { return changingInternalProperty; }
            set { changingInternalProperty = value; }
        }
        private bool changingInternalProperty;
        private ShortcutBinding binding;

        /// <summary>
        /// Stays false until the constructor body ends, so TabStop and LabelAlignment accept values
        /// assigned during base construction and reject them afterwards.
        /// </summary>
        private bool constructorRun;

        /// <summary>
        /// Placeholder that stands in as PopupWidget whenever a real popup exists, so the button
        /// has a popup while the real one stays with its own host outside activation.
        /// </summary>
        private Popup dummyPopup;

        private Popup shortcutPopup;

        /// <summary>
        /// Initializes a new instance of the <see cref="Shortcut"/> class.
        /// </summary>
        public Shortcut ()
        {
            dummyPopup = new DummyPopup();
            constructorRun = true;
        }

        /// <summary>
        /// Draws the foreground.
        /// </summary>
        /// <param name="context">The context.</param>
        protected override void DrawForeground (RenderingContext context)
        {
            base.DrawForeground (context);

            if (DesignMode)
            {
                // Design-time marker: a 7x7 box at the bottom-left corner of the content bounds.
                Rectangle imageBounds = new Rectangle (
                    BoundsWithoutPadding.X, BoundsWithoutPadding.Bottom - 7, 7, 7);

                context.Graphics.FillRectangle (SystemBrushes.Window, imageBounds);

                // DrawRectangle covers width+1 by height+1 pixels, so shrinking the 7x7 box to 6x6
                // keeps the outline inside the filled area.
                --imageBounds.Width;
                --imageBounds.Height;

                context.Graphics.DrawRectangle (SystemPens.WindowText, imageBounds);
                // The top and left edges are redrawn in ControlDark over the WindowText outline.
                context.Graphics.DrawLine (SystemPens.ControlDark, imageBounds.X, imageBounds.Y, imageBounds.Right - 1, imageBounds.Y);
                context.Graphics.DrawLine (SystemPens.ControlDark, imageBounds.X, imageBounds.Y, imageBounds.X, imageBounds.Bottom - 1);

                context.Graphics.DrawLine (SystemPens.WindowText, imageBounds.X + 2, imageBounds.Y + 4, imageBounds.X + 2, imageBounds.Y + 3);
                context.Graphics.DrawLine (SystemPens.WindowText, imageBounds.X + 3, imageBounds.Y + 2, imageBounds.X + 4, imageBounds.Y + 2);
                context.Graphics.DrawLine (SystemPens.WindowText, imageBounds.X + 4, imageBounds.Y + 2, imageBounds.X + 4, imageBounds.Y + 3);
            }
        }

        /// <summary>
        /// Gets the type of the shortcut binding used with this shortcut.
        /// </summary>
        /// <remarks>This value must be tested before the target widget is acutally assigned.</remarks>
        protected internal override Type ShortcutBindingType
        {
            get { return null; }
        }

        /// <summary>
        /// Represents the popup used by the shortcut at all times.
        /// </summary>
        internal Popup ShortcutPopup
        {
            get { return shortcutPopup; }
            set
            {
                shortcutPopup = value;
                // A real popup is represented by the dummy. Clearing it also clears PopupWidget,
                // which turns off the drop-down path in OnActivate.
                PopupWidget = shortcutPopup != null ? dummyPopup : null;
            }
        }

        internal ShortcutBinding Binding
        {
            get { return binding; }
        }

        /// <summary>
        /// Gets or sets the target widget for which this instance is a shortcut on the quick access toolbar.
        /// </summary>
        /// <value></value>
        /// <returns>A <see cref="WidgetBase"/> instance.</returns>
        [Browsable (false)]
        public WidgetBase Target
        {
            get { return target; }
            set
            {
                // A shortcut to another shortcut is refused, and so is any widget
                // QuickAccessToolBar will not create a shortcut for.
                if (value is IShortcut)
                    throw new ArgumentException (MessageAccess.GetMessage ("ExceptionRecursiveShortcut"), "target");

                if (value != null && !QuickAccessToolBar.CanCreateShortcut (value))
                    throw new ArgumentException ("value");

                if (value == target)
                    return;

                // The old binding is disposed first, which unhooks its events from the old target.
                // If the new binding then fails, the shortcut is left with no target.
                if (target != null)
                {
                    binding.Dispose ();
                    target = null;
                    binding = null;
                }

                if (value != null)
                {
                    ShortcutBinding binding = null;

                    // Any failure here ends in the InvalidOperationException below. This includes
                    // a binding type with no matching (WidgetBase, Shortcut) constructor and a
                    // null ShortcutBindingType.
                    try
                    {
                        binding = (ShortcutBinding) Activator.CreateInstance (
                            value.ShortcutBindingType, new object[] {value, this});
                    }
                    catch
                    {
                    }

                    if (binding == null)
                        throw new InvalidOperationException ();

                    // Target and binding are assigned together and only after the binding exists,
                    // so they are either both set or both null.
                    target = value;
                    this.binding = binding;
                }
            }
        }

        /// <summary>
        /// Gets or sets the super ToolTip object associated with this WidgetBase instance.
        /// </summary>
        /// <value></value>
        /// <returns>A SuperToolTip instance associated with this WidgetBase instance. The default is null.</returns>
        [Browsable (false)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public override SuperToolTip ToolTip
        {
            get
            {
                // While a target is set, the tooltip is always the target's. The setter below
                // always throws.
                if (target != null)
                    return target.ToolTip;

                return base.ToolTip;
            }
            set { throw new InvalidOperationException (MessageAccess.GetMessage ("ExceptionShortcutInvalidAction")); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a foreground color override is in place for the specified widget. UseForeColor is a 
        /// read-only property but is available in the designer.
        /// </summary>
        /// <value></value>
        /// <returns>Default value is false.</returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool UseForeColor
        {
            get { return base.UseForeColor; }
            set
            {
                // Like the other guarded setters here, this throws unless a binding is copying
                // state, so the look comes only from the target.
                if (!changingInternalProperty)
                    throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionShortcutInvalidAction"));
                base.UseForeColor = value; 
            }
        }

        /// <summary>
        /// Gets or sets the text space between the client area bounds and the content. 
        /// </summary>
        /// <value></value>
        /// <returns>Must be positive. The default value is 4.</returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override int TextSpace
        {
            get { return base.TextSpace; }
            set
            {
                if (!changingInternalProperty)
                    throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionShortcutInvalidAction"));
                base.TextSpace = value;
            }
        }

        /// <summary>
        /// If true, this gets tab stop behavior.
        /// </summary>
        [Browsable (false)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public override bool TabStop
        {
            get { return base.TabStop; }
            set
            {
                // The constructorRun check lets base construction set this value. After the
                // constructor, only an internal change may.
                if (!ChangingInternalProperty && constructorRun)
                    throw new InvalidOperationException (MessageAccess.GetMessage ("ExceptionShortcutInvalidAction"));
                base.TabStop = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the widget should take all possible width. 
        /// </summary>
        /// <value></value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool Stretch
        {
            get { return base.Stretch; }
            set
            {
                if (!changingInternalProperty)
                    throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionShortcutInvalidAction"));
                base.Stretch = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show the content of the button.
        /// </summary>
        /// <value></value>
        /// <returns>Default value is true.</returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool ShowContent
        {
            get { return base.ShowContent; }
            set
            {
                if (!changingInternalProperty)
                    throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionShortcutInvalidAction"));

                base.ShowContent = value;
            }
        }

        /// <summary>
        /// Gets or sets the key that is pressed in combination with the Alt key and that invokes this item.
        /// </summary>
        /// <value></value>
        /// <returns>Default value is null.</returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string QuickAccessKey
        {
            get { return base.QuickAccessKey; }
            set
            {
                if (!changingInternalProperty)
                    throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionShortcutInvalidAction"));
                base.QuickAccessKey = value;
            }
        }

        /// <summary>
        /// Gets or sets the padding for this WidgetBase instance.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override WidgetEdges Padding
        {
            get { return base.Padding; }
            set
            {
                // Outside code may still assign DefaultPadding, so a reset to the default passes
                // while any other value throws.
                if (!ChangingInternalProperty && value != DefaultPadding)
                    throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionShortcutInvalidAction"));

                base.Padding = value;
            }
        }

        /// <summary>
        /// Gets or sets the label content alignment.
        /// </summary>
        /// <value></value>
        [Browsable (false)]
        [DesignerSerializationVisibility (DesignerSerializationVisibility.Hidden)]
        public override Alignment LabelAlignment
        {
            get { return base.LabelAlignment; }
            set
            {
                if (!ChangingInternalProperty && constructorRun)
                    throw new InvalidOperationException (MessageAccess.GetMessage ("ExceptionShortcutInvalidAction"));

                base.LabelAlignment = value;
            }
        }

        /// <summary>
        /// Gets or sets the margin for this WidgetBase instance.
        /// </summary>
        /// <value></value>
        /// <returns></returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override WidgetEdges Margin
        {
            get { return base.Margin; }
            set
            {
                // As with Padding, only DefaultMargin is accepted from outside.
                if (!ChangingInternalProperty && value != DefaultMargin)
                    throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionShortcutInvalidAction"));

                base.Margin = value;
            }
        }

        /// <summary>
        /// Gets or sets the foreground color of the widget.
        /// </summary>
        /// <value></value>
        /// <returns>The foreground color used to display text and graphics in the control.</returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set
            {
                if (!changingInternalProperty)
                    throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionShortcutInvalidAction"));

                base.ForeColor = value;
            }
        }

        /// <summary>
        /// Gets or sets a value specifying whether the button's integral popup widget displays in normal or drop-down style. 
        /// </summary>
        /// <value></value>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override DropDownStyle DropDownStyle
        {
            get { return base.DropDownStyle; }
            set
            {
                if (!ChangingInternalProperty)
                    throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionShortcutInvalidAction"));

                base.DropDownStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the text to display within the label of the widget.
        /// </summary>
        /// <value></value>
        /// <returns>Default value is null.</returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                if (!changingInternalProperty)
                    throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionShortcutInvalidAction"));

                base.Text = value;
            }
        }

        /// <summary>
        /// Gets or sets the image to display within the widget's content area.
        /// </summary>
        /// <value></value>
        /// <returns>Default value is null.</returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image Image
        {
            get { return base.Image; }
            set
            {
                if (!changingInternalProperty)
                    throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionShortcutInvalidAction"));

                base.Image = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this toggle button has been checked.
        /// </summary>
        /// <value></value>
        /// <returns>Default value is false.</returns>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override bool Checked
        {
            get { return base.Checked; }
            set
            {
                if (!changingInternalProperty)
                    throw new InvalidOperationException(MessageAccess.GetMessage("ExceptionShortcutInvalidAction"));

                base.Checked = value;
            }
        }

        /// <summary>
        /// Raises the EnabledChanged event. The enabled state may only change while the shortcut copies it from its target.
        /// </summary>
        /// <param name="e">An EventArgs that contains the event data.</param>
        protected override void OnEnabledChanged (EventArgs e)
        {
            // Enabled follows the target: this throws unless the change came from ShortcutBinding
            // copying target.Enabled.
            if (!changingInternalProperty)
                throw new InvalidOperationException (MessageAccess.GetMessage ("ExceptionShortcutInvalidAction"));

            base.OnEnabledChanged (e);
        }

        /// <summary>
        /// Raises the Activate event.
        /// </summary>
        /// <param name="e">A ActivateEventArgs that contains the event data.</param>
        /// <remarks>
        /// This is called by the ExecuteActivate() method when it checks that Enabled is true. All core widgets simply
        /// perform the OnActivate() call. Standard widgets may perform extra operations like changing Active property.
        /// </remarks>
        protected override bool OnActivate (ActivateEventArgs e)
        {
            // With a real popup present and integral style, a click opens the drop-down instead of
            // forwarding. Otherwise the activation goes to the target, and returns false when
            // there is none.
            if (PopupWidget != null && DropDownStyle == DropDownStyle.Integral)
                return OnActivateDropdown (e.Keyboard) != null;

            return target != null && target.ActivateDirect (e);
        }

        /// <summary>
        /// Raises the ActivateDropdown event.
        /// </summary>
        /// <param name="keyboard">A value indicating whether to activate the drop-down menu as a result of keyboard input.</param>
        /// <returns>A WidgetBase instance which may be null if the attempted activation failed.</returns>
        protected override WidgetBase OnActivateDropdown (bool keyboard)
        {
            // A binding may build a fresh popup for each opening. That popup replaces the static
            // one for this call only and is destroyed after base activation returns.
            Popup popup = shortcutPopup;
            Popup dynamicPopup = binding.CreateDynamicPopup ();

            if (dynamicPopup != null)
                popup = dynamicPopup;

            // A host that is not IPopupWidgetHost makes this cast throw. A null host skips the
            // host swaps.
            IPopupWidgetHost popupHost = (IPopupWidgetHost) popup.PopupHost;

            // Order matters. The shortcut first releases its dummy, the original host is given the
            // dummy, and only then does the shortcut take the popup, so only one of them holds the
            // popup at a time. The finally block undoes these steps in reverse.
            PopupWidget = null;

            if (popupHost != null)
                popupHost.PopupWidget = dummyPopup;

            PopupWidget = popup;

            try
            {
                return base.OnActivateDropdown (keyboard);
            }
            finally
            {
                PopupWidget = null;

                if (popupHost != null)
                    popupHost.PopupWidget = popup;

                PopupWidget = dummyPopup;

                if (dynamicPopup != null)
                    binding.DestroyDynamicPopup (dynamicPopup);
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the Component and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose (bool disposing)
        {
            if (disposing)
            {
                // Setting Target to null disposes the binding, which unhooks the target's events.
                // Events the target raises later therefore no longer reach this disposed shortcut.
                Target = null;
                dummyPopup.Dispose ();
                
                // The binding assigns its own scaled copy of the target's image here, so disposing
                // it leaves the target's image untouched.
                if (Image != null)
                    Image.Dispose ();
            }

            // release parent
            base.Dispose (disposing);
        }

        #region ICustomDescriptable

        AttributeCollection System.ComponentModel.ICustomTypeDescriptor.GetAttributes ()
        {
            return TypeDescriptor.GetAttributes (this, true);
        }

        string System.ComponentModel.ICustomTypeDescriptor.GetClassName ()
        {
            return TypeDescriptor.GetClassName (this, true);
        }

        string System.ComponentModel.ICustomTypeDescriptor.GetComponentName ()
        {
            return TypeDescriptor.GetComponentName (this, true);
        }

        TypeConverter System.ComponentModel.ICustomTypeDescriptor.GetConverter ()
        {
            return TypeDescriptor.GetConverter (this, true);
        }

        EventDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultEvent ()
        {
            return TypeDescriptor.GetDefaultEvent (this, true);
        }

        PropertyDescriptor System.ComponentModel.ICustomTypeDescriptor.GetDefaultProperty ()
        {
            return TypeDescriptor.GetDefaultProperty (this, true);
        }

        object System.ComponentModel.ICustomTypeDescriptor.GetEditor (Type editorBaseType)
        {
            return TypeDescriptor.GetEditor (this, editorBaseType, true);
        }

        EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents (Attribute[] attributes)
        {
            // No events are listed for the designer, whatever the filter.
            return EventDescriptorCollection.Empty;
        }

        EventDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetEvents ()
        {
            return ((ICustomTypeDescriptor) this).GetEvents (null);
        }

        PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties (Attribute[] attributes)
        {
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties (this, attributes, true);

            System.Collections.ArrayList propertyList = new System.Collections.ArrayList ();

            for (int i = properties.Count - 1; i >= 0; --i)
            {
                bool hide = properties[i].ComponentType == typeof (Button) || properties[i].ComponentType == typeof (Label) ||
                            properties[i].ComponentType == typeof (WidgetBase);

                if (hide)
                {
                    if (properties[i].Name == "Visible" || properties[i].Name == "Enabled")
                        hide = false;
                }

                if (properties[i].ComponentType == typeof (Shortcut) && properties[i].Name != "Target")
                    hide = true;

                if (!hide)
                    propertyList.Add (properties[i]);
            }
            return new PropertyDescriptorCollection ((PropertyDescriptor[]) propertyList.ToArray (typeof (PropertyDescriptor)));
        }

        PropertyDescriptorCollection System.ComponentModel.ICustomTypeDescriptor.GetProperties ()
        {
            return ((ICustomTypeDescriptor) this).GetProperties (null);
        }

        object System.ComponentModel.ICustomTypeDescriptor.GetPropertyOwner (PropertyDescriptor pd)
        {
            return this;
        }

        #endregion

        /// <summary>
        /// Empty popup type used only as a placeholder. ShortcutBinding.ShortcutPopup ignores
        /// instances of it.
        /// </summary>
        internal class DummyPopup : Popup
        {
        }
    }
}
