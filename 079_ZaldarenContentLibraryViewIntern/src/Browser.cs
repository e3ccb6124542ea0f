/*
 * Base class for modal Metro library windows bound to an IBrowserModel, which supplies colors, the
 * caption, window settings and notification channels. Subclasses build their controls and then
 * call Initialize, which subscribes to Accepted, Canceled and KeyDown and restores saved bounds.
 * The form installs itself as an application-wide message filter so every left or right mouse
 * press reaches the TabFocusManager. Tab and Shift+Tab reach it through ProcessCmdKey. Dispose
 * removes the filter and the subscriptions. Accepted and Canceled set DialogResult, which ends a
 * modal ShowDialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Accessibility;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.Drawing.Text;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using IForm = Zaldaren.Model.IForm;
using WM = Zaldaren.Runtime.InteropServices.Messages;

namespace Zaldaren.ContentLibrary.View.Internal;

internal abstract class Browser<TBrowserModel> : MetroForm, IForm, IMessageFilter
    where TBrowserModel: IBrowserModel
{
    protected TBrowserModel ViewModel { get; }

    protected Browser(TBrowserModel viewModel)
        : base(viewModel.ColorTable)
    {
        ViewModel = viewModel;
        Text = viewModel.Caption;

        // The filter is registered per instance, so the removal in Dispose is needed to stop a
        // closed form from staying registered with the application.
        Application.AddMessageFilter(this);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            Application.RemoveMessageFilter(this);
            UnregisterForEvents();
        }

        base.Dispose(disposing);
    }
    
    protected void Initialize()
    {
        RegisterForEvents();
        LoadSettings();
    }

    /// <summary>Scales a length given at 96 dpi to the form's dpi.</summary>
    protected int Dpi(int value) => (int)Math.Round(value * DeviceDpi / 96f);

    public bool PreFilterMessage(ref Message m)
    {
        // Tell the form to stop tabbing once the mouse has been pressed
        if (m.Msg == (int) WM.LBUTTONDOWN || m.Msg == (int) WM.RBUTTONDOWN)
            ViewModel.TabFocusManager.MouseDown();

        // Returning false lets the message continue to its target; the filter only observes it.
        return false;
    }

    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
        // XOR with Shift|Tab gives None only for exactly Shift+Tab, so Ctrl+Tab and Alt+Shift+Tab
        // do not count.
        if (keyData == Keys.Tab || (keyData ^ (Keys.Shift | Keys.Tab)) == Keys.None)
            ViewModel.TabFocusManager.TabPressed();

        return base.ProcessCmdKey(ref msg, keyData);
    }

    protected override Color WindowBorderColor => ViewModel.ColorTable.WindowBorderColor;

    protected override Color WindowTitleBackgroundColor => ViewModel.ColorTable.WindowTitleColor;
    
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        Fonts.ScaleFonts(this);
        this.SetAccessibleName();
    }

    protected override void OnSizeChanged(EventArgs e)
    {
        base.OnSizeChanged(e);
        SaveBoundsSettings();
    }

    protected override void OnMove(EventArgs e)
    {
        base.OnMove(e);
        SaveBoundsSettings();
    }

    protected override void HandleCloseButton()
    {
        // The close button and Escape both ask the view model to cancel rather than closing the
        // form directly. The form closes when a notification sets DialogResult.
        ViewModel.Notifier.Cancel();
    }

    protected override void DrawCaptionText(Graphics graphics, Rectangle bounds)
    {
        MetroRenderer.DrawHeaderText(graphics, Text, bounds, ViewModel.ColorTable.WindowTextColor);
    }
    
    private void RegisterForEvents()
    {
        ViewModel.Notifications.Accepted += NotificationsOnAccepted;
        ViewModel.Notifications.Canceled += NotificationsOnCanceled;
        KeyDown += OnKeyDown;
    }

    private void UnregisterForEvents()
    {
        ViewModel.Notifications.Accepted -= NotificationsOnAccepted;
        ViewModel.Notifications.Canceled -= NotificationsOnCanceled;
        KeyDown -= OnKeyDown;
    }
    
    private void NotificationsOnAccepted(object sender, EventArgs eventArgs)
    {
        DialogResult = DialogResult.OK;
    }

    private void NotificationsOnCanceled(object sender, EventArgs eventArgs)
    {
        DialogResult = DialogResult.Cancel;
    }

    private void OnKeyDown(object sender, KeyEventArgs keyEventArgs)
    {
        if (keyEventArgs.KeyCode == Keys.Escape)
            ViewModel.Notifier.Cancel();
    }
    
    private void SaveBoundsSettings()
    {
        // Moves and resizes while the form is hidden are ignored, such as LoadSettings applying
        // bounds before the form is shown. This keeps them from overwriting the stored bounds.
        if (!Visible)
            return;

        ViewModel.WindowSettings.Bounds = Bounds;
    }

    private void LoadSettings()
    {
        var bounds = ViewModel.WindowSettings.Bounds;
        // The designer start position is kept when nothing is saved, when the saved area is off
        // every screen, or when its screen's scale differs from the main form's.
        if (bounds.IsEmpty || 
            !CommonUtils.IsVisibleOnAnyScreen(bounds) ||
            !CommonUtils.AreScreensSameScale(ZaldarenApplication.MainForm!.Handle, bounds))
            return;

        // Manual is required, or WinForms would reposition the form by its start position and
        // ignore the restored Bounds.
        StartPosition = FormStartPosition.Manual;
        Bounds = bounds;
    }
    
    DialogResult IForm.ShowDialog(IWin32Window owner) => ShowDialog(owner);
}
