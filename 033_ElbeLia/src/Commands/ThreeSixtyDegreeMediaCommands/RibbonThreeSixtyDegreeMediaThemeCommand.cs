/*
 * Ribbon command whose only action is a drop-down gallery holding a light-theme and a dark-theme
 * marker button; executing the command itself does nothing. The command creates the popup once in
 * its constructor and refreshes every theme button's command just before the popup opens. On
 * dispose it unhooks that handler and disposes the popup. The nested popup and button types fix
 * the gallery's viewport and each button's measured size.
 */
namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

using System;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;

using Zaldaren.Design.Commands;
using Resources = ElbeLia.Properties.Resources;

using global::Zaldaren.Ribbon;
using global::Zaldaren.Ribbon.Items;
using global::Zaldaren.Ribbon.Items.Containers;
using global::Zaldaren.Ribbon.Rendering;
using global::Zaldaren.Windows.Forms;
using global::Zaldaren.Windows.Forms.Commands;
using global::Zaldaren.Windows.Forms.Ribbon;
using global::Zaldaren.Resources;
using global::ElbeLia.Properties;

internal sealed class RibbonThreeSixtyDegreeMediaThemeCommand : ThreeSixtyDegreeMediaEditorAsyncCommand, IRibbonPopupCommand
{
    /// <summary>
    /// Owned by this command: created in the constructor and set to null on dispose.
    /// </summary>
    private RibbonPopup popup;

    public RibbonThreeSixtyDegreeMediaThemeCommand()
    {
        // Adds view and current-slide changes to the events inherited from the base constructor.
        Events |= ProjectEvent.ViewChanged | ProjectEvent.CurrentSlideChanged;
        Image = StockResources.GetSharedImage(StockImages._16x16_Design);
        QuickAccessKey = "T";

        popup = new ThreeSixtyDegreeMediaMarkerThemeRibbonPopup();
        // Unhooked in Dispose before the popup is disposed.
        popup.BeforePopup += OnBeforePopup;
    }

    public override string Text => Resources.ThemeNewLine;

    public override string ToolTipTitle => Resources.ThemeTooltip;

    public IRibbonPopup Popup => popup;

    /// <summary>
    /// No-op: the choice is made through the popup's gallery buttons.
    /// </summary>
    protected override Task OnExecuteAsync(params object[] values) => Task.CompletedTask;

    private sealed class ThreeSixtyDegreeMediaMarkerThemeRibbonPopup : ThreeSixtyDegreeMediaRibbonGalleryPopup
    {
        private readonly Size viewportSize;

        internal ThreeSixtyDegreeMediaMarkerThemeRibbonPopup()
        {
            // 160 by 85, used both as the starting viewport and as MinimumViewportSize.
            viewportSize = new Size(160, 85);

            // OnBeforePopup reaches the buttons through ResizableGallery, so it must point at this
            // gallery.
            ResizableGallery = gallery;

            ResizeType = PopupResizeType.Default;

            gallery.ViewportSize = MinimumViewportSize = viewportSize;
        }

        /// <summary>
        /// Two buttons, light then dark, each wrapping the command returned by Command.GetCommand.
        /// </summary>
        protected override void AddItemsToGallery()
        {
            gallery.Items.Add(new ThreeSixtyDegreeMediaMarkerThemeGalleryButton(
                Command.GetCommand<RibbonThreeSixtyDegreeMediaMarkerLightThemeButtonCommand>()));
            gallery.Items.Add(new ThreeSixtyDegreeMediaMarkerThemeGalleryButton(
                Command.GetCommand<RibbonThreeSixtyDegreeMediaMarkerDarkThemeButtonCommand>()));
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The gallery is disposed after the base and then nulled, so a repeat call skips it.
            if (disposing && gallery != null)
            {
                gallery.Dispose();
                gallery = null;
            }
        }
    }

    private sealed class ThreeSixtyDegreeMediaMarkerThemeGalleryButton : RibbonGalleryButton
    {
        /// <summary>
        /// Fixed outer size used for both width and height of every theme button.
        /// </summary>
        private const int MeasuredContentWidthHeight = 80;

        public ThreeSixtyDegreeMediaMarkerThemeGalleryButton(ICommand command)
                : base(command) =>
            TextContentRelation = TextContentRelation.ContentAboveText;

        /// <summary>
        /// Padding is taken off the fixed 80. With 4 on each side, Padding.Horizontal is 8 and the
        /// measured width is 72.
        /// </summary>
        protected override Size MeasureCore(RenderingContext context) => new(
            MeasuredContentWidthHeight - Padding.Horizontal,
            MeasuredContentWidthHeight - Padding.Vertical);

        /// <summary>
        /// Content size is the image's own size; Image is read without a null check.
        /// </summary>
        protected override Size MeasureContent() => new(Image.Width, Image.Height);

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
                Image?.Dispose();
        }
    }

    private void OnBeforePopup(object sender, EventArgs e)
    {
        // Calls Update on each theme button's command just before display, so the states set in
        // their OnUpdate are current when the list opens.
        foreach (var button in popup.ResizableGallery.Items.OfType<ThreeSixtyDegreeMediaMarkerThemeGalleryButton>())
            button.Command.Update();
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing && popup != null)
        {
            // Unhooked first, so the popup's event no longer references this command once it is
            // disposed.
            popup.BeforePopup -= OnBeforePopup;
            popup.Dispose();
            popup = null;
        }
    }
}
