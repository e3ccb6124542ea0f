/*
 * Ribbon command that acts through its popup: executing does nothing, while Popup creates an
 * import-slides popup on first access and keeps it until the command is disposed. Visibility and
 * enabled state both follow whether the app supports the Slides tab.
 */
using Zaldaren.Design.Commands;
using Zaldaren.Resources.Properties;
using ElbeLia.Properties;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Shared;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using ElbeLia.Commands.Slides;

namespace ElbeLia.Commands.Slides;

/// <summary>
/// Shows a popup for importing additional slides.
/// </summary>
internal class RibbonImportSlidesCommand
    : BaseCommand,
        IRibbonPopupCommand
{
    #region Fields
    private RibbonPopup? ribbonPopup;
    #endregion

    #region Properties

    public override string Text => Zaldaren.Resources.Properties.Resources.ImportNewLine;

    /// <summary>
    /// Inserts the entry assembly's product name into the tooltip resource string.
    /// </summary>
    public override string ToolTipTitle => string.Format(ElbeLia.Properties.Resources.ImportSlidesToolTip, Zaldaren.Configuration.AssemblyEx.GetEntryAssemblyProductName());

    public IRibbonPopup Popup => ribbonPopup ??= new ImportSlidesPopup();

    #endregion

    #region Construction and Destruction
    protected RibbonImportSlidesCommand()
    {
        Image = SR.GetSharedImage(SharedImages.ImportFile);
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
        // When disposing is false the popup is left alone; explicit disposal releases it and
        // clears the field, so a later read of Popup builds a new one.
        if (!disposing) return;
        if (ribbonPopup is null) return;
        ribbonPopup.Dispose();
        ribbonPopup = null;
    }
    #endregion

    protected override void OnUpdate()
    {
        Enabled = Visible = RibbonTabSlidesCommand.AppSupportsRibbonSlidesTab;
    }

    protected override void OnExecute(params object[] values)
    {
    }
}
