/*
 * Offers a ribbon popup gallery of expressions for the selected illustrated character and applies
 * the chosen one as an undoable change. The popup and its gallery provider are built lazily when
 * Popup is first read. Before each opening, the slide view is reset. If the illustrated character
 * factory is invalid, an error message is shown and the opening is cancelled. Selecting an item
 * calls ChangeExpression on the formatter's character shape inside an undo grouping.
 */
using System.Drawing;

namespace Zaldaren.Design.Characters.Commands;

using Resources = Zaldaren.Design.Properties.Resources;

using ThreeSixty.Model;
using Windows.Forms;
using Zaldaren.Design.Characters.UI;
using System;
using System.Threading.Tasks;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;
using Zaldaren.Design.Properties;
using Windows.Forms.Commands;
using Windows.Forms.Ribbon;

internal sealed class RibbonIllustratedCharacterChangeExpressionCommand : RibbonIllustratedCharacterCommand, IRibbonPopupCommand
{
    /// <summary>
    /// The popup exists only once Popup has been read, so Dispose must check IsValueCreated.
    /// </summary>
    private readonly Lazy<CharacterPopup<IIllustratedCharacterConfiguration>> popup;

    public override string Text => Resources.ExpressionNewLine;

    public override string ToolTipTitle => Resources.ExpressionToolTip;

    public IRibbonPopup Popup => popup.Value;

    internal RibbonIllustratedCharacterChangeExpressionCommand()
    {
        QuickAccessKey = "EX";
        Image = StockResources.GetSharedImage(StockImages.FaceWink);

        popup = new Lazy<CharacterPopup<IIllustratedCharacterConfiguration>>(() =>
        {
            // The shape's image is fetched through a delegate each time the provider asks for it,
            // not captured once here.
            var galleryProvider = CharacterGalleryProviderFactory
                .CreateIllustratedCharacterExpressionsGalleryProvider(GetIllustratedCharacterConfiguration,
                    () => Design.UI.Ribbon.FormatterContext.CharacterShape.GetImage(), new Size(850, 700), 200);
            var popup = new CharacterPopup<IIllustratedCharacterConfiguration>(galleryProvider);
            popup.BeforePopup += (sender, args) =>
            {
                if (SlideView != null)
                    SlideView.Reset();

                if (!ThreeSixty.Facade.Factory.CharacterFactory.IllustratedCharacterFactory.IsValid)
                {
                    MessageBoxEx.ShowError(Resources.WeAreUnableToConnect);
                    args.Cancel = true;
                }
            };
            galleryProvider.Selected += (sender, args) =>
            {
                using (UndoManager.BeginUndoGrouping(Resources.Expression))
                {
                    var changer = new CharacterConfigurationChanger(ThreeSixty.Facade.Factory.CharacterFactory);
                    changer.ChangeExpression(UndoManager, Design.UI.Ribbon.FormatterContext.CharacterShape, args.Value, ContentLibrary.View.Factory.CharacterUsages);
                }
            };
            return popup;
        });
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (!disposing)
            return;

        // Reading Value unconditionally would create the popup just to dispose it.
        if (popup.IsValueCreated)
            popup.Value.Dispose();
    }

    /// <summary>
    /// Completes at once, because the change is made when a gallery item is selected, not when the
    /// command runs.
    /// </summary>
    protected override Task OnExecuteAsync(params object[] values) => Task.FromResult(true);
}
