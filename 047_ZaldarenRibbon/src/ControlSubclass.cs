/*
 * Hooks a control's window messages so that a context-menu request on it reaches
 * RibbonManager.OnControlContextMenu. The NativeWindow follows the control's handle across
 * recreation by attaching on HandleCreated and releasing on HandleDestroyed, and Dispose undoes
 * both subscriptions. The manager call is queued with BeginInvoke rather than run inside WndProc.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Ribbon;

internal class ControlSubclass : NativeWindow, IDisposable {
    private RibbonManager manager;
    private Control control;
    private bool useMouseUp;

    public ControlSubclass(RibbonManager manager, Control control) {
        this.manager = manager;
        this.control = control;

        control.HandleCreated += OnControlHandleCreated;
        control.HandleDestroyed += OnControlHandleDestroyed;

        if (control.IsHandleCreated) {
            AssignHandle(control.Handle);
        }

        // A RichTextBox is watched for message 517 instead of message 123; WndProc uses one
        // message or the other, never both.
        if (control is RichTextBox) {
            useMouseUp = true;
        }
    }

    void OnControlHandleCreated(object sender, EventArgs e) {
        AssignHandle(control.Handle);
    }

    void OnControlHandleDestroyed(object sender, EventArgs e) {
        ReleaseHandle();
    }

    void OnRightMouseButtonUp(IntPtr lParam) {
        // This point is passed on without any coordinate conversion, and the request is always
        // flagged as not from the keyboard.
        Point point = MessageParameter.ToPoint(lParam);
        control.BeginInvoke(new ShowContextMenuDelegate(manager.OnControlContextMenu), new object[] {
            control,
            point,
            false
        });
    }

    private delegate void ShowContextMenuDelegate(Control control, Point pos, bool keyboard);

    void OnContextMenu(IntPtr lParam) {
        var keyboard = false;
        Point point = MessageParameter.ToPoint(lParam);
        // An X of -1 is treated as a keyboard request, and the menu is placed at the client
        // centre, e.g. (100, 40) for a 200 by 80 control. Any other point is converted from screen
        // to client coordinates.
        if (point.X == -1) {
            point.X = control.ClientRectangle.Width / 2;
            point.Y = control.ClientRectangle.Height / 2;
            keyboard = true;
        } else {
            point = control.PointToClient(point);
        }
        control.BeginInvoke(new ShowContextMenuDelegate(manager.OnControlContextMenu), new object[] {
            control,
            point,
            keyboard
        });
    }

    protected override void WndProc(ref Message m) {
        if (useMouseUp && (m.Msg == 517)) {
            OnRightMouseButtonUp(m.LParam);
            // The handled message is consumed here and never reaches the control's default
            // processing.
            return;
        }
        if (!useMouseUp && (m.Msg == 123)) {
            OnContextMenu(m.LParam);
            return;
        }
        base.WndProc(ref m);
    }

    public void Dispose() {
        // The handle may already have been released by HandleDestroyed, so it is released only if
        // still held.
        if (Handle != IntPtr.Zero) {
            ReleaseHandle();
        }
        control.HandleCreated -= OnControlHandleCreated;
        control.HandleDestroyed -= OnControlHandleDestroyed;
    }
}
