namespace Zaldaren.Design.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

using System.Windows.Forms;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;

/// <summary>
/// Theme picker shown as a popup; the popup is created on first use and reused afterwards.
/// </summary>
public sealed class ChangeThemeCommand : BaseCommand, IPopup
{
    private ThemePopup? popup;

    internal ChangeThemeCommand()
    {
        this.Shortcut = Shortcut.None;
        this.Image = StockResources.GetSharedImage(StockImages.UxThemeFile);
        // Refreshed on project or slide change so Enabled follows whether a stage exists.
        this.Events = ProjectEvent.CurrentProjectChanged |
                      ProjectEvent.CurrentSlideChanged;
    }

    public override string Text => Resources.ChangeThemeCommandText;

    public override string ToolTipTitle => Resources.ChangeThemeCommandToolTipTitle;

    public Popup Popup => this.popup ?? (this.popup = new ThemePopup());

    protected override void OnExecute(params object[] values)
    {
        if (!HasProject)
        {
            return;
        }

        // When invoked from a control the popup is anchored to it; otherwise it opens at the mouse
        // pointer.
        if (!IsNullOrEmpty(values) && values[0] is Control control)
        {
            Popup.Show(this.Popup, MainForm, control);
        }
        else
        {
            Popup.Show(this.Popup, MainForm, Cursor.Position);
        }
    }

    protected override void OnUpdate()
    {
        this.Enabled = this.Stage is not null;
        this.Visible = true;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // Only the popup this command created is disposed, and only on an explicit dispose.
        if (!disposing || this.popup is null)
        {
            return;
        }

        this.popup.Dispose();
        this.popup = null;
    }

    /// <summary>
    /// Does nothing if the popup has never been opened.
    /// </summary>
    public void RefreshTheme()
    {
        this.popup?.RefreshThemes();
    }
}
