/*
 * Watches the owner form's window messages. For message 274 with WParam 61696 and LParam 0, it
 * calls RibbonManager.StartQuickAccess instead of the form's default handling. The native handle
 * is attached and released as the form's handle is created and destroyed, and Dispose unhooks both
 * events.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Ribbon.Controls;

namespace Zaldaren.Ribbon;

internal class OwnerFormSubclass : NativeWindow {
    private RibbonManager manager;
    private Form ownerForm;

    public OwnerFormSubclass(RibbonManager manager, Form ownerForm) {
        this.manager = manager;
        this.ownerForm = ownerForm;

        ownerForm.HandleCreated += OnOwnerFormHandleCreated;
        ownerForm.HandleDestroyed += OnOwnerFormHandleDestroyed;

        if (ownerForm.IsHandleCreated) {
            AssignHandle(ownerForm.Handle);
        }
    }

    void OnOwnerFormHandleCreated(object sender, EventArgs e) {
        AssignHandle(ownerForm.Handle);
    }

    void OnOwnerFormHandleDestroyed(object sender, EventArgs e) {
        ReleaseHandle();
    }

    protected override void WndProc( ref Message m ) {
        if (m.Msg == 274 ) {
            if (m.WParam.ToInt64() == 61696 ) {
                // All three values must match; any other combination falls through to
                // base.WndProc.
                if (m.LParam.ToInt64() == 0) {
                    manager.StartQuickAccess();
                    // The message is marked handled with a zero result and not passed on to the
                    // form.
                    m.Result = IntPtr.Zero;
                    return;
                }
            }
        }

        base.WndProc (ref m);
    }

    public void Dispose() {
        ownerForm.HandleCreated -= OnOwnerFormHandleCreated;
        ownerForm.HandleDestroyed -= OnOwnerFormHandleDestroyed;
        if (Handle != IntPtr.Zero) {
            ReleaseHandle();
        }
    }
}
