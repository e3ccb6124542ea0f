using System;
using System.Windows.Forms;
using Zaldaren.Design.PreviewModel;
using Zaldaren.Player;
using Zaldaren.Windows.Forms.EmbeddedBrowser;

namespace Zaldaren.Design.UI;

/// <summary>
/// The preview's browser: the responsive preview runs the built player in it, and its chat request
/// (the player's "ask the assistant" link) is passed on. Disposing the control ends the preview.
/// </summary>
public partial class ResponsivePreviewControl
{
    private readonly IResponsivePreview responsivePreview;
    private ChromiumWebBrowser browser;

    public event EventHandler AiChatRequested;

    public ResponsivePreviewControl(IResponsivePreview responsivePreview)
    {
        this.responsivePreview = responsivePreview;
        Dock = DockStyle.Fill;
    }

    public void Initialize(IPlayerContentProvider contentProvider, IProject project)
    {
        browser = new ChromiumWebBrowser(new KeyboardHandlingOptions(true), null, false, nameof(ResponsivePreviewControl)) { Dock = DockStyle.Fill };
        browser.ChatRequested += Browser_ChatRequested;
        Controls.Add(browser);
        responsivePreview.BeginPreview(contentProvider, project, browser);
    }

    public void ShowDevTools()
    {
        browser?.ShowDevTools();
    }

    private void Browser_ChatRequested(object sender, EventArgs e)
    {
        AiChatRequested?.Invoke(this, EventArgs.Empty);
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && browser != null)
        {
            responsivePreview.EndPreview();
            browser.ChatRequested -= Browser_ChatRequested;
            browser.Dispose();
            browser = null;
        }

        base.Dispose(disposing);
    }
}
