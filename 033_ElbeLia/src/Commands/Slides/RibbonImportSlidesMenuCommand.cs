using Zaldaren.Design.Commands;
using Zaldaren.Resources.Properties;
using ElbeLia.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Slides;

/// <summary>
/// Menu variant of the command that shows the popup for importing additional slides.
/// </summary>
internal sealed class RibbonImportSlidesMenuCommand
    : RibbonImportSlidesCommand
{
    #region Properties
    public override string Text => ElbeLia.Properties.Resources.ImportEllipsis;

    private RibbonImportSlidesMenuCommand()
    {
        Image = SR.GetSharedImage(SharedImages.ImportFile_Menu);
    }
    #endregion
    protected override void OnUpdate()
    {
        base.OnUpdate();
        // On top of the slides tab check, the menu variant is also hidden in the standard toolbar
        // view.
        Visible &= View != Zaldaren.Design.UI.ViewType.StandardToolbar;
    }
}
