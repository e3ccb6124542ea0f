/*
 * New-slide command that offers basic layouts through a gallery popup and is shown only when the
 * Slides tab is supported. CreatePopup supplies a private popup subclass that always allows
 * populating, uses the Content role and has no reset button. The constructor sets the quick-access
 * key L and the basic-layouts image.
 */
using Zaldaren.Design.Commands.Ribbon;
using Zaldaren.Design.UI.Ribbon.Popups;
using Zaldaren.Resources.Properties;
using ElbeLia.Properties;
using ElbeLia.Shared;

namespace ElbeLia.Commands.Slides;

internal class RibbonInsertBasicLayoutCommand
    : RibbonNewSlideCommand
{
    #region Properties

    public override string Text => ElbeLia.Properties.Resources.BasicNewLineLayouts;

    public override string ToolTipTitle => ElbeLia.Properties.Resources.InsertBasicLayoutToolTip;

    protected override string TransactionName => Zaldaren.Design.Properties.Resources.NewSlideCommandTransactionName;
    #endregion

    #region Construction and Destruction

    protected RibbonInsertBasicLayoutCommand()
    {
        QuickAccessKey = "L";
        Image = SR.GetSharedImage(SharedImages.BasicLayouts);
    }
    #endregion

    protected override void OnUpdate()
    {
        // Replaces the base update rather than extending it.
        Enabled = Visible = RibbonTabSlidesCommand.AppSupportsRibbonSlidesTab;
    }

    protected override LayoutRibbonPopup CreatePopup() => new CreateSlideFromLayoutRibbonPopup();

    private sealed class CreateSlideFromLayoutRibbonPopup
        : LayoutRibbonPopup
    {
        protected override bool CanPopulate => true;
        protected override string CurrentRole => "Content";
        protected override bool HasResetButton => false;
    }
}
