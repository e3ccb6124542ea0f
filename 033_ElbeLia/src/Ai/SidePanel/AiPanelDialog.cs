/*
 * Shows a side-panel control inside a sizable modal dialog, and static fields allow at most one
 * such dialog at a time. ShowDialogModeAsync first checks the internet connection, then sizes the
 * dialog from the parent window. It moves the control into panelHost while the dialog is shown,
 * removes it afterwards and disposes the dialog. CloseDialogMode closes the open instance, and
 * closing the form notifies the host API.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.Versioning;
using System.Threading.Tasks;
using System.Windows.Forms;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Design.Ai;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Ai.SidePanel;

[SupportedOSPlatform("windows")]
internal class AiPanelDialog : MetroDialog
{
    private static AiPanelDialog instance;
    private static bool opening;
    private AiHostApi api;
    private System.ComponentModel.IContainer components;
    private PanelEx panelHost;

    public AiPanelDialog(AiHostApi api)
    {
        InitializeComponent();

        FormBorderStyle = FormBorderStyle.Sizable;
        bottomPanel.Visible = false;
        CustomIcon = StockResources.GetSharedImage(StockImages.Application016);

        this.api = api;
    }

    public static async Task<bool> ShowDialogModeAsync(SidePanelBase control, string title, AiHostApi api, Form parentWindow)
    {
        // Only one dialog may exist at a time; the static fields are the guard and instance is also
        // the target of CloseDialogMode.
        if (instance != null || opening)
        {
            // false means nothing was shown because a dialog is already open or being opened.
            return false;
        }

        var aiConnectionHelper = ContainerFactoryBase.Container.Resolve<IAiConnectionHelper>();
        bool connected;
        // opening covers the await, while instance is still null, so a second call during the
        // connection check is refused.
        opening = true;
        try
        {
            connected = await aiConnectionHelper.EnsureInternetConnectionAsync(false, true)
                .ConfigureAwait(true);
        }
        finally
        {
            opening = false;
        }

        if (!connected)
        {
            api.NotifyDialogClosed();
            // Without a connection the dialog is never shown, but the API is still told it closed,
            // and true is returned.
            return true;
        }

        var bounds = parentWindow.Bounds;
        // Example: a 1400×900 parent shrinks by 100 on each side to 1200×700, then the width is
        // capped at 1000, giving 1000×700.
        bounds.Inflate(-100, -100);
        bounds.Width = Math.Min(1000, bounds.Width);

        var dialog = new AiPanelDialog(api)
        {
            Size = bounds.Size,
            Text = title
        };

        try
        {
            instance = dialog;
            try
            {
                dialog.SetControl(control);
                await dialog.ShowDialogAsync(parentWindow).ConfigureAwait(true);
                // The control is taken out before the dialog is disposed, since disposing a form
                // also disposes the controls it still contains.
                dialog.RemoveControl(control);
            }
            finally
            {
                // instance is cleared even if showing throws, so later calls are not blocked.
                instance = null;
            }
            return true;
        }
        finally
        {
            dialog?.Dispose();
        }
    }

    public static void CloseDialogMode()
    {
        instance?.Close();
    }

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
        base.OnFormClosed(e);
        // Runs for every close, including one from CloseDialogMode, so the API learns of the close
        // whatever ended the dialog.
        api.NotifyDialogClosed();
    }

    private void SetControl(SidePanelBase control)
    {
        panelHost.Controls.Add(control);
        control.Dock = DockStyle.Fill;
    }

    private void RemoveControl(SidePanelBase control)
    {
        panelHost.Controls.Remove(control);
    }

    /// <inheritdoc />
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        panelHost = new PanelEx();
        bottomPanel.SuspendLayout();
        SuspendLayout();

        // bottomPanel
        bottomPanel.AccessibleName = "bottomPanel";
        bottomPanel.Location = new Point(0, 381);
        bottomPanel.Size = new Size(800, 69);

        // cancelButton
        cancelButton.AccessibleName = "cancelButton";
        cancelButton.Location = new Point(683, 18);

        // okButton
        okButton.AccessibleName = "okButton";
        okButton.Location = new Point(594, 18);

        // learnMoreLabel
        learnMoreLabel.AccessibleName = "learnMoreLabel";

        // panelHost
        panelHost.Dock = DockStyle.Fill;
        panelHost.Location = new Point(0, 0);
        panelHost.Margin = new Padding(0);
        panelHost.Name = "panelHost";
        panelHost.Size = new Size(800, 381);
        panelHost.TabIndex = 4;

        // AiPanelDialog
        ClientSize = new Size(800, 450);
        Controls.Add(panelHost);
        Name = "AiPanelDialog";
        Text = "AiPanelDialog";
        Controls.SetChildIndex(bottomPanel, 0);
        Controls.SetChildIndex(panelHost, 0);
        bottomPanel.ResumeLayout(false);
        ResumeLayout(false);
    }
}
