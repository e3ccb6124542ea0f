/*
 * Tracks the MdiClient of a ribbon's owner form and raises MdiWindowStateChanged when MDI child
 * windows are added, removed, resized or shown or hidden. Setting OwnerForm subscribes to the
 * form's control additions and removals and picks up any MdiClient already present.
 * DiscoverMdiClient then moves event subscriptions and a native subclass from the old client to
 * the new one. The client background is painted by the ribbon's working renderer, and each child
 * form is watched from the time it is added until it is removed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Ribbon;

using Zaldaren.Ribbon.Controls;

internal class MdiWindowManagement {
    private Ribbon ribbon;
    private Form ownerForm;
    private MdiClient mdiClient;
    private MdiClientSubclass mdiClientSubclass;

    public event EventHandler MdiWindowStateChanged;

    public MdiWindowManagement(Ribbon ribbon) {
        this.ribbon = ribbon;
    }

    public Form OwnerForm {
        get {
            return ownerForm;
        }
        set {
            // Assigning the form already held changes nothing, so its handlers are never attached
            // twice.
            if (value != ownerForm) {
                if (ownerForm != null) {
                    ownerForm.ControlAdded -= OnOwnerFormControlAdded;
                    ownerForm.ControlRemoved -= OnOwnerFormControlRemoved;
                    // The old client is dropped without raising MdiWindowStateChanged, unlike when
                    // the client is removed from the form.
                    DiscoverMdiClient(null);
                }
                ownerForm = value;
                if (ownerForm != null) {
                    ownerForm.ControlAdded += OnOwnerFormControlAdded;
                    ownerForm.ControlRemoved += OnOwnerFormControlRemoved;
                    // Only the first MdiClient among the form's controls is used.
                    var mdiClient = GetMdiClient(ownerForm);
                    if (mdiClient != null) {
                        DiscoverMdiClient(mdiClient);
                    }
                }
            }
        }
    }

    MdiClient GetMdiClient(Form form) {
        foreach (Control control in form.Controls) {
            if (control is MdiClient) {
                return (MdiClient)control;
            }
        }
        return null;
    }

    private void OnOwnerFormControlAdded(object sender, ControlEventArgs e) {
        if (e.Control is MdiClient) {
            DiscoverMdiClient((MdiClient)e.Control);
        }
    }

    private void OnOwnerFormControlRemoved(object sender, ControlEventArgs e) {
        if (e.Control is MdiClient) {
            DiscoverMdiClient(null);
            OnMdiWindowStateChanged(EventArgs.Empty);
        }
    }

    void DiscoverMdiClient(MdiClient mdiClient) {
        // Passing the client already held, including null when none is held, changes nothing, so
        // handlers are not doubled.
        if (this.mdiClient == mdiClient) {
            return;
        }
        if (this.mdiClient != null) {
            this.mdiClient.ControlAdded -= OnMdiFormAdded;
            this.mdiClient.ControlRemoved -= OnMdiFormRemoved;
            this.mdiClient.Paint -= OnMdiClientPaint;
            // The subclass was created together with this client in the branch below, so it is
            // present whenever an old client is.
            mdiClientSubclass.Dispose();
        }
        this.mdiClient = mdiClient;
        if (this.mdiClient != null) {
            mdiClient.ControlAdded += OnMdiFormAdded;
            mdiClient.ControlRemoved += OnMdiFormRemoved;
            this.mdiClient.Paint += OnMdiClientPaint;
            // ResizeRedraw is a protected style and is set through reflection on Control.SetStyle;
            // it repaints the whole client on resize, which the full-rectangle background drawing
            // relies on.
            SetMdiClientControlStyle();
            mdiClientSubclass = new MdiClientSubclass(mdiClient);
        }
    }

    void SetMdiClientControlStyle() {
        typeof(Control).GetMethod("SetStyle", 
            System.Reflection.BindingFlags.Instance | 
            System.Reflection.BindingFlags.NonPublic
            ).Invoke(mdiClient, new object[] { ControlStyles.ResizeRedraw, true });
    }

    private void OnMdiClientPaint(object sender, PaintEventArgs e) {
        if (mdiClient != null) {
            // A client area with zero width or height is not painted.
            if (mdiClient.ClientRectangle.Width > 0) {
                if (mdiClient.ClientRectangle.Height > 0) {
                    ribbon.WorkingRenderer.DrawClientPanelBackground(e.Graphics, mdiClient.ClientRectangle);
                }
            }
        }
    }

    private void OnMdiFormAdded(object sender, ControlEventArgs e) {
        // The handlers attached here are detached in OnMdiFormRemoved, so a removed child no
        // longer raises state changes.
        e.Control.Resize += OnMdiFormResize;
        e.Control.VisibleChanged += OnMdiFormVisibleChanged;
    }

    private void OnMdiFormRemoved(object sender, ControlEventArgs e) {
        e.Control.Resize -= OnMdiFormResize;
        e.Control.VisibleChanged -= OnMdiFormVisibleChanged;
        // Removing a child changes the set of MDI windows, so the event is raised here as well as
        // on resize and visibility changes.
        OnMdiWindowStateChanged(EventArgs.Empty);
    }

    private void OnMdiFormResize(object sender, EventArgs e) {
        OnMdiWindowStateChanged(EventArgs.Empty);
    }

    private void OnMdiFormVisibleChanged(object sender, EventArgs e) {
        OnMdiWindowStateChanged(EventArgs.Empty);
    }

    protected internal virtual void OnMdiWindowStateChanged(EventArgs e) {
        if (MdiWindowStateChanged != null) {
            MdiWindowStateChanged(this, e);
        }
    }

    /// <summary>
    /// Subclasses the MdiClient window to drop message 0x230 before default processing, attaching
    /// to and releasing the handle as the client's handle is created and destroyed.
    /// </summary>
    class MdiClientSubclass : NativeWindow, IDisposable {
        private MdiClient mdiClient;

        public MdiClientSubclass(MdiClient mdiClient) {
            this.mdiClient = mdiClient;

            mdiClient.HandleCreated += OnMdiClientHandleCreated;
            mdiClient.HandleDestroyed += OnMdiClientHandleDestroyed;

            if (mdiClient.IsHandleCreated) {
                AssignHandle(mdiClient.Handle);
            }
        }

        protected override void WndProc(ref Message m) {
            // The message is discarded: control returns without calling base, and Result is left
            // unchanged.
            if (m.Msg == 0x230) {
                return;
            }
            base.WndProc(ref m);
        }

        void OnMdiClientHandleCreated(object sender, EventArgs e) {
            AssignHandle(mdiClient.Handle);
        }

        void OnMdiClientHandleDestroyed(object sender, EventArgs e) {
            ReleaseHandle();
        }

        public void Dispose() {
            mdiClient.HandleCreated -= OnMdiClientHandleCreated;
            mdiClient.HandleDestroyed -= OnMdiClientHandleDestroyed;
            if (Handle != IntPtr.Zero) {
                ReleaseHandle();
            }
        }
    }
}
