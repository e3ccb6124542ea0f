using System;
using System.Drawing;
using Zaldaren.Ribbon.Items.Menuing;

namespace Zaldaren.Ribbon.Items
{
    /// <summary>
    /// Represents a generic binding to a wiget intance, used for shortcuts.
    /// </summary>
    /// <remarks>
    /// <para>When creating a custom shortcut binding, the most important unique work is to hook the target's events that can alter the shortcut's appearance. Also important is 
    /// exposed properties of the shorcut option normally available to buttons that must be turned OFF and ON before the change to the appearance takes place. Unneeded
    /// properties can also be hidden.</para>
    /// </remarks>
    public class ShortcutBinding : IDisposable
    {
        private WidgetBase target;
        private Shortcut shortcut;

        /// <summary>
        /// Initializes a new instance of the ShortcutBinding class.
        /// </summary>
        /// <param name="target">The widget being bound to.</param>
        /// <param name="shortcut">The shortcut which inherits this binding</param>
        protected ShortcutBinding (WidgetBase target, Shortcut shortcut)
        {
            if (target == null)
                throw new ArgumentNullException ("target");
            if (shortcut == null)
                throw new ArgumentNullException ("shortcut");

            this.target = target;
            this.shortcut = shortcut;

            // Events are hooked before the first copy, so a change raised afterwards is not
            // missed. Enabled, checked state and image are then copied once so the shortcut
            // matches the target immediately. These virtual calls run before a derived constructor
            // body, so overrides must not rely on fields that body sets.
            HookTarget ();
            OnTargetEnabledChanged (target, EventArgs.Empty);
            OnTargetCheckedChanged (target, EventArgs.Empty);

            RefreshProperties ();
        }

        /// <summary>
        /// When overridden in a derived class, when clicking the shortcut ensures the provided shortcut has a current copy of the popup required for activation.
        /// </summary>
        /// <returns>The expected return object is a comopon, as designed, for the shortcut type.</returns>
        protected internal virtual Popup CreateDynamicPopup ()
        {
            return null;
        }

        /// <summary>
        /// Cleanup and recycle any resources allocated in the CreateDynamicPopup() method.
        /// </summary>
        /// <param name="popup">The popup to destory.</param>
        protected internal virtual void DestroyDynamicPopup (Popup popup)
        {
        }

        /// <summary>
        /// Gets or sets the static popup widget a shortcut uses for drop down activation.
        /// </summary>
        protected Popup ShortcutPopup
        {
            get { return shortcut.ShortcutPopup; }
            set
            {
                // Assigning the placeholder is ignored, so ShortcutPopup only ever holds a real
                // popup or null.
                if (value is Shortcut.DummyPopup)
                    return;

                shortcut.ShortcutPopup = value;
            }
        }

        protected DropDownStyle ShortcutDropDownStyle
        {
            get { return shortcut.DropDownStyle; }
            set
            {
                // Opens the guarded DropDownStyle setter for this one assignment.
                shortcut.ChangingInternalProperty = true;
                try
                {
                    shortcut.DropDownStyle = value;
                }
                finally
                {
                    shortcut.ChangingInternalProperty = false;
                }
            }
        }

        /// <summary>
        /// Hooks the target widget for appropriate events.
        /// </summary>
        protected virtual void HookTarget ()
        {
            target.EnabledChanged += OnTargetEnabledChanged;
            target.PropertiesChanged += OnTargetPropertiesChanged;
            target.Disposed += OnTargetDisposed;

            ICheckableItem checkable = target as ICheckableItem;

            if (checkable != null)
                checkable.CheckedChanged += OnTargetCheckedChanged;
        }

        /// <summary>
        /// Unhooks the target widget from the events hooked in HookTarget().
        /// </summary>
        protected virtual void UnhookTarget ()
        {
            target.EnabledChanged -= OnTargetEnabledChanged;
            target.PropertiesChanged -= OnTargetPropertiesChanged;
            target.Disposed -= OnTargetDisposed;

            ICheckableItem checkable = target as ICheckableItem;

            if (checkable != null)
                checkable.CheckedChanged -= OnTargetCheckedChanged;
        }

        /// <summary>
        /// Disposing the shortcut sets its Target to null, which disposes this binding and unhooks
        /// these handlers.
        /// </summary>
        private void OnTargetDisposed (object sender, EventArgs e)
        {
            shortcut.Dispose ();
        }

        private void OnTargetPropertiesChanged (object sender, EventArgs e)
        {
            RefreshProperties ();
        }

        /// <summary>
        /// Copies target properties to the shortcut.
        /// </summary>
        protected virtual void RefreshProperties ()
        {
            // Every copy opens ChangingInternalProperty and closes it in finally. The flag goes
            // back to false, not to its earlier value.
            Shortcut.ChangingInternalProperty = true;

            try
            {
                // The old image is disposed only after the new one is assigned, so the shortcut
                // never holds a disposed image.
                Image oldImage = Shortcut.Image;

                // The target's image is copied at 16x16, e.g. a 32x32 image becomes a 16x16
                // bitmap, and the target keeps its own image.
                if (target.Image != null)
                    Shortcut.Image = new Bitmap (Target.Image, new Size (16, 16)); //HACK, icon size
                else
                    Shortcut.Image = null;

                if (oldImage != null)
                    oldImage.Dispose ();
            }
            finally
            {
                Shortcut.ChangingInternalProperty = false;
            }
        }

        private void OnTargetEnabledChanged (object sender, EventArgs e)
        {
            Shortcut.ChangingInternalProperty = true;

            try
            {
                Shortcut.Enabled = target.Enabled;
            }
            finally
            {
                Shortcut.ChangingInternalProperty = false;
            }
        }

        private void OnTargetCheckedChanged (object sender, EventArgs e)
        {
            Shortcut.ChangingInternalProperty = true;

            try
            {
                ICheckableItem checkable = Target as ICheckableItem;

                // A target that is not checkable leaves Checked as it is.
                if (checkable != null)
                    Shortcut.Checked = checkable.Checked;
            }
            finally
            {
                Shortcut.ChangingInternalProperty = false;
            }
        }

        /// <summary>
        /// Gets the target widget being bound to.
        /// </summary>
        public WidgetBase Target
        {
            get { return target; }
        }

        /// <summary>
        /// The shortcut widget for which this binding appies.
        /// </summary>
        public Shortcut Shortcut
        {
            get { return shortcut; }
        }

        public virtual void Dispose ()
        {
            // Guarded by target, so a second call does nothing. Both references are dropped.
            if (target != null)
            {
                UnhookTarget ();
                target = null;
                shortcut = null;
            }
        }
    }
}
