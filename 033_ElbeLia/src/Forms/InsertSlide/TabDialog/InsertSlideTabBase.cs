/*
 * Base class for one tab of the insert-slide dialog. It holds the tab's user control, button set,
 * icon, name and optional content id, and it owns them: Dispose releases each one. Bind runs at
 * the end of construction and UnBind runs at the start of disposal. Activating, Activated and
 * CancelClicked are hooks that derived tabs override. OnClosing returns true, so by default a tab
 * never blocks the dialog from closing. Calling Dispose(true) unbinds, then disposes and nulls the
 * owned parts; the finalizer passes false and disposes nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren;

namespace ElbeLia.Forms.InsertSlide.TabDialog
{
    [ToolboxItem(false)]
    class InsertSlideTabBase : IInsertSlideTab, ITab, IDisposable
    {
        private readonly InProductContentId? inProductContentId;

        private UserControl usercontrol;

        public virtual InProductContentId? InProductContentId
        {
            get { return this.inProductContentId; }
        }

        /// <summary>
        /// Stores the parts before calling Bind. Bind is virtual, so an override in a derived class
        /// runs before that class's own constructor body, and the override sees that class's fields
        /// still unset.
        /// </summary>
        public InsertSlideTabBase(UserControl control, Tabs.ButtonSets.ButtonSetBase buttons, Image icon, string name, InProductContentId? inProductContentId)
        {
            this.usercontrol = control;
            this.Buttons = buttons;
            this.Icon = icon;
            this.Name = name;
            this.inProductContentId = inProductContentId;

            Bind();
        }

        public virtual void Bind()
        {

        }

        public virtual void UnBind()
        {

        }
        #region UserControl
        /// <summary>
        /// Returns the same control as UI; both read the one field.
        /// </summary>
        public UserControl UserControl
        {
            get
            {
                return usercontrol;
            }
        }
        #endregion

        #region ButtonSetBase Buttons

        public Tabs.ButtonSets.ButtonSetBase Buttons { get; set; }

        #endregion

        #region Image Icon

        public Image Icon { get; private set; }

        #endregion

        #region String Name
        public string Name { get; private set; }
        #endregion

        #region UserControl UI
        public UserControl UI
        {
            get
            {
                return usercontrol;
            }
        }
        #endregion

        #region Activating
        /// <summary>
        /// Called when the tab is beginning to be "Activated".
        /// </summary>
        public virtual void Activating()
        {

        }
        #endregion

        #region Activated
        public virtual void Activated()
        {
        }
        #endregion

        #region Activate

        /// <summary>
        /// Activates this tabs UI as the main UI (if applicable)
        /// </summary>
        public void Activate()
        {
        }
        #endregion

        #region OnClosing
        /// <summary>
        /// Returning true allows the close. The dialog's OnFormClosing asks each tab in turn, stops
        /// at the first tab that returns false, and then cancels the close.
        /// </summary>
        public virtual bool OnClosing()
        {
            return true;
        }
        #endregion

        /// <summary>
        /// Disables every child control of the button set. Buttons must not be null here, and
        /// Dispose sets it to null.
        /// </summary>
        public virtual void CancelClicked()
        {
            // Disable all buttons
            foreach (Control c in this.Buttons.Controls)
            {
                Control ctrl = c as Control;
                if (ctrl != null)
                    ctrl.Enabled = false;
            }
        }


        #region IDisposable Members

        public void Dispose()
        {
            // Does the full release, then tells the GC to skip the finalizer, since nothing is
            // left for it to do.
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
        private bool disposed = false;

        /// <summary>
        /// The disposed flag makes repeated calls do nothing. Owned objects are released only when
        /// disposing is true, because a finalizer must not touch other managed objects that may
        /// already be finalized.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Unbinds first, while the button set and control are still alive.
                    this.UnBind();

                    if (Buttons != null)
                    {
                        Buttons.Dispose();
                        Buttons = null;
                    }

                    if (usercontrol != null)
                    {
                        usercontrol.Dispose();
                        usercontrol = null;
                    }

                    if (Icon != null)
                    {
                        Icon.Dispose();
                        Icon = null;
                    }
                }

            }
            this.disposed = true;
        }

        /// <summary>
        /// Runs only when Dispose was never called. With disposing false, it only marks the object
        /// disposed.
        /// </summary>
        ~InsertSlideTabBase()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }
        #endregion

    }
}
