/*
 * Extends the color popup with opacity support and adds an automatic-color entry above the
 * inherited items. Before each opening, the current pictogram color is copied from
 * FormatterContext into CurrentColor, ahead of the base handling.
 */
using Zaldaren.Windows.Forms.Ribbon;
namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class PictogramColorRibbonPopup : ColorRibbonPopup
{
    protected override bool SupportOpacity => true;

    private void InitializeComponent()
    {
        var pictogramColorMenu = new RibbonMenu();
        pictogramColorMenu.Items.Add(new RibbonMenuItem(Zaldaren.Design.Commands.Command.GetCommand("RibbonPictogramAutomaticColor"), FillMenuGroupName, false));
        Items.Insert(0, pictogramColorMenu);
    }

    private ThemeColor GetCurrentColor() => FormatterContext.PictogramColor;

    protected internal override void OnBeforePopup(Zaldaren.Ribbon.BeforePopupEventArgs e)
    {
        CurrentColor = GetCurrentColor();
        base.OnBeforePopup(e);
    }

    public PictogramColorRibbonPopup(string context, bool supportLivePreview = true, bool full = false) : base(context, true, full, supportLivePreview, true, false)
    {
        InitializeComponent();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);
    }
}
