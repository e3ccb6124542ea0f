/*
 * Provides a ribbon command whose popup gallery sets the icon of the selected 360-degree media
 * marker. Executing the command itself does nothing. Its OnUpdate enables it only for a selected
 * marker that is not a hotspot, and then tells the popup to add buttons for custom icons now in
 * use; when there is no editor, it tells the popup to drop them instead. The popup fills its
 * gallery with the built-in icons, a numbered-icon button and any custom icons, and adds a menu
 * with no-icon and content-library choices. Choices are applied through the editor and tracked
 * with analytics.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel.StockMedia;
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.StockMedia;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Ribbon.Rendering;
using ElbeLia.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Svg;
using Instances = Zaldaren.Design.Instances;

namespace ElbeLia.Commands.ThreeSixtyDegreeMediaCommands;

internal sealed class RibbonThreeSixtyDegreeMediaMarkerIconCommand : ThreeSixtyDegreeMediaEditorAsyncCommand, IRibbonPopupCommand
{
    /// <summary>
    /// Sent as the analytics icon string when numbering is chosen, since that choice has no icon
    /// definition of its own to report.
    /// </summary>
    private const string NumberedIconsName = "Numbered";

    private readonly IStockMediaProvider stockMediaProvider;
    /// <summary>
    /// Stays null until Popup is first read, so the null-conditional calls in OnUpdate do nothing
    /// before the ribbon has asked for the popup.
    /// </summary>
    private ThreeSixtyDegreeMediaMarkerIconRibbonPopup? popup;

    public override string Text => Properties.Resources.ThreeSixtyDegreeMediaMarkerIconNewLine;

    public override string ToolTipTitle => Properties.Resources.ThreeSixtyDegreeMediaMarkerIconTooltip;

    /// <summary>
    /// Created on first access and then reused, so the custom-icon buttons it holds survive between
    /// openings.
    /// </summary>
    public IRibbonPopup Popup => popup ??= new ThreeSixtyDegreeMediaMarkerIconRibbonPopup(stockMediaProvider);

    public RibbonThreeSixtyDegreeMediaMarkerIconCommand()
        : this(new StockMediaFactory())
    {
    }

    private RibbonThreeSixtyDegreeMediaMarkerIconCommand(IStockMediaFactory stockMediaFactory)
    {
        // The provider is built once here and handed to the popup, which uses it for the
        // content-library icon picker.
        stockMediaProvider = stockMediaFactory.CreateProvider(() => MainFormBase.Current, () => null);
        Events |= ProjectEvent.HistoryChanged | ProjectEvent.CurrentProjectChanged;

        Image = StockResources.GetSharedImage(StockImages.Icon16);
        QuickAccessKey = "I";
    }

    /// <summary>
    /// Clicking the command itself has no effect; icons are chosen only through the popup's
    /// buttons.
    /// </summary>
    protected override Task OnExecuteAsync(params object[] values) =>
        Task.CompletedTask;

    protected override void OnUpdate()
    {
        base.OnUpdate();

        // Narrows whatever the base update allowed: a hotspot marker cannot take an icon even when
        // it is selected.
        Enabled &= IsMarkerSelected && !IsSelectedMarkerHotspot;
        if (Enabled)
        {
            popup?.UpdateCustomIcons();
        }
        else
        {
            // A disabled command with an editor still open keeps its custom buttons; they are
            // dropped only once no editor remains.
            if (Editor is null)
            {
                popup?.ClearCustomIcons();
            }
        }
    }

    private sealed class ThreeSixtyDegreeMediaMarkerIconRibbonPopup : ThreeSixtyDegreeMediaRibbonGalleryPopup
    {
        private readonly IStockMediaProvider stockMediaProvider;
        /// <summary>
        /// Holds the data URLs of all built-in icons plus the no-icon entry, so markers that use
        /// them are not offered again under Custom.
        /// </summary>
        private readonly HashSet<string> knownMarkerIcons;
        /// <summary>
        /// Keyed by icon data URL, so several markers sharing one custom icon produce a single
        /// button.
        /// </summary>
        private readonly Dictionary<string, ThreeSixtyDegreeMediaMarkerIconGalleryButton> customGalleryIcons;

        internal ThreeSixtyDegreeMediaMarkerIconRibbonPopup(IStockMediaProvider stockMediaProvider)
        {
            this.stockMediaProvider = stockMediaProvider;

            knownMarkerIcons = new([
                .. MarkerIcons.All.Select(iconDefinition => iconDefinition.IconSvgDataUrl),
                MarkerIcons.None.IconSvgDataUrl,
            ]);
            customGalleryIcons = [];

            // The gallery is exposed as resizable, starting at a 260 by 300 viewport, and the user
            // can drag both width and height.
            ResizableGallery = gallery;
            gallery.ViewportSize = new(260, 300);
            ResizeType = PopupResizeType.WidthHeight;
        }

        internal void ClearCustomIcons()
        {
            // Each removed button is also unhooked from the click handler and disposed, so a
            // cleared button neither reacts to clicks nor keeps its cached bitmap.
            foreach (var iconButtonKeyValuePair in customGalleryIcons)
            {
                gallery.Items.Remove(iconButtonKeyValuePair.Value);
                iconButtonKeyValuePair.Value.Activate -= OnIconGalleryButtonClicked;
                iconButtonKeyValuePair.Value.Dispose();
            }
            customGalleryIcons.Clear();
        }

        internal void UpdateCustomIcons()
        {
            // Adds buttons but never removes any, so an icon that no marker still uses keeps its
            // button until ClearCustomIcons runs.
            foreach (var marker in Editor.Markers)
            {
                // Numbered markers are skipped, because their icon is produced by the numbering
                // rather than chosen by the user.
                if (marker.IsNumbered)
                {
                    continue;
                }

                string? markerIcon = marker.IconSvgDataUrl;
                if (markerIcon is null)
                {
                    continue;
                }

                if (knownMarkerIcons.Contains(markerIcon))
                {
                    continue;
                }

                if (customGalleryIcons.ContainsKey(markerIcon))
                {
                    continue;
                }

                // New buttons go into the Custom group and share the click handler that the
                // built-in icon buttons use.
                ThreeSixtyDegreeMediaMarkerIconGalleryButton iconButton = new(MarkerIcons.CreateFromIconSvgDataUrl(markerIcon));
                iconButton.Activate += OnIconGalleryButtonClicked;
                iconButton.GroupName = Properties.Resources.Custom;
                gallery.Items.Add(iconButton);
                customGalleryIcons[markerIcon] = iconButton;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing && gallery is not null)
            {
                gallery.Dispose();
                gallery = null;
            }
        }

        protected override void AddItemsToGallery()
        {
            // Emptying the map first means the UpdateCustomIcons call below finds no existing keys
            // and adds a fresh button for each custom icon in use.
            ClearCustomIcons();

            foreach (var iconDefinition in MarkerIcons.All)
            {
                ThreeSixtyDegreeMediaMarkerIconGalleryButton iconButton = new(iconDefinition);
                iconButton.Activate += OnIconGalleryButtonClicked;
                gallery.Items.Add(iconButton);
            }

            // Counts the buttons up to the left-arrow icon and adds one, so the numbered button
            // lands directly after it; for example, if the left arrow sits at index 4, the count
            // is 4 and the insert index is 5.
            int lastMarkerIconBeforeCustom = gallery.Items.Cast<ThreeSixtyDegreeMediaMarkerIconGalleryButton>()
                .TakeWhile(item => item.IconDefinition.DisplayName != Zaldaren.Design.Properties.Resources.ThreeSixtyDegreeMediaMarkerIcon_LeftArrow)
                    .Count() + 1;

            ThreeSixtyDegreeMediaMarkerIconGalleryButton numberedButton = new(MarkerIcons.Numbered);
            // The numbered button gets its own handler, because choosing it turns numbering on
            // instead of setting an icon.
            numberedButton.Activate += OnIconNumberedButtonClicked;
            gallery.Items.Insert(lastMarkerIconBeforeCustom, numberedButton);

            RibbonMenu moreOptions = new();
            ThreeSixtyDegreeMediaMarkerNoIconGalleryButton noIconButton = new(MarkerIcons.None);
            noIconButton.Activate += OnIconGalleryButtonClicked;
            moreOptions.Items.Add(noIconButton);

            // Custom icons are added after the built-ins and the numbered button, so they come
            // last in the gallery.
            UpdateCustomIcons();

            ThreeSixtyDegreeMediaMarkerNoIconGalleryButton fromContentLibraryButton = new(MarkerIcons.FromContentLibrary360);
            fromContentLibraryButton.Activate += OnFromContentLibraryButtonClicked;
            fromContentLibraryButton.Image = StockResources.GetSharedImage(StockImages.IconStockImage16);
            fromContentLibraryButton.ToolTip = new SuperToolTip(MarkerIcons.FromContentLibrary360.DisplayName);
            moreOptions.Items.Add(fromContentLibraryButton);

            Items.Add(moreOptions);
        }

        private async void OnFromContentLibraryButtonClicked(object? sender, System.EventArgs e)
        {
            // The provider is asked only for 360-degree media icons; only the first result is
            // used.
            var results = await stockMediaProvider.GetAsync(null, false, new[] { StockMediaType.ThreeSixtyDegreeMediaIcon });
            var selection = results.FirstOrDefault();

            // A null selection, for example when nothing was picked, leaves the marker and the
            // gallery unchanged.
            if (selection is not null)
            {
                var iconDefinition = MarkerIcons.CreateFromStream(selection.Stream);

                var marker = Editor.SelectedMarker;
                await ChangeMarkerIconAsync(marker, iconDefinition);

                // An icon from the content library is never one of the built-ins, so this refresh
                // gives it a button under Custom.
                UpdateCustomIcons();

                Zaldaren.Instances.Analytics.Track("360media-icon-selection", new Dictionary<string, object>()
                {
                    ["360media-build-in-icon"] = false,
                    ["360media-icon-string"] = selection.SearchQuery,
                });
            }
        }

        private async void OnIconGalleryButtonClicked(object? sender, System.EventArgs e)
        {
            // The cast works for both the gallery buttons and the no-icon menu item, because both
            // classes implement IThreeSixtyDegreeMediaMarkerIconButton.
            var button = (IThreeSixtyDegreeMediaMarkerIconButton)sender!;
            var marker = Editor.SelectedMarker;

            await ChangeMarkerIconAsync(marker, button.IconDefinition);

            Zaldaren.Instances.Analytics.Track("360media-icon-selection", new Dictionary<string, object>()
            {
                ["360media-build-in-icon"] = true,
                ["360media-icon-string"] = button.IconDefinition.DisplayName!,
            });
        }

        private async void OnIconNumberedButtonClicked(object? sender, System.EventArgs e)
        {
            var marker = Editor.SelectedMarker;

            // The editor's numbered icons are refreshed and the choice is tracked only when the
            // marker was not already numbered.
            var didUpdateIsNumbered = TryUpdateIsNumbered(marker, true);

            if (didUpdateIsNumbered)
            {
                await Editor.UpdateMarkerNumberedIconsAsync(true);

                Zaldaren.Instances.Analytics.Track("360media-icon-selection", new Dictionary<string, object>()
                {
                    ["360media-build-in-icon"] = true,
                    ["360media-icon-string"] = NumberedIconsName,
                });
            }
        }

        private async Task ChangeMarkerIconAsync(IThreeSixtyDegreeMediaMarker? marker, MarkerIconDefinition iconDefinition)
        {
            // Sets a plain icon, then turns numbering off, because an explicitly chosen icon
            // replaces the numbered one.
            await Editor.ChangeMarkerIconAsync(marker?.MarkerId, iconDefinition.IconSvgDataUrl, MarkerIconType.Normal);

            var didUpdateIsNumbered = TryUpdateIsNumbered(marker, false);

            if (didUpdateIsNumbered)
            {
                await Editor.UpdateMarkerNumberedIconsAsync(false);
            }
        }

        /// <summary>
        /// Returns true only when the marker exists and its IsNumbered value actually changed. For
        /// example, a marker with IsNumbered false called with true is set and returns true; the
        /// same call again returns false, as does a null marker.
        /// </summary>
        private static bool TryUpdateIsNumbered(IThreeSixtyDegreeMediaMarker? marker, bool isNumbered)
        {
            var isSameMarker = marker is not null;
            if (isSameMarker)
            {
                var isMarkerNumbered = marker.IsNumbered == isNumbered;

                if (isMarkerNumbered is false)
                {
                    marker.IsNumbered = isNumbered;
                    return true;
                }
            }

            return false;
        }
    }

    private sealed class ThreeSixtyDegreeMediaMarkerIconGalleryButton : RibbonGalleryButton, IThreeSixtyDegreeMediaMarkerIconButton
    {
        /// <summary>
        /// Each button measures 40 by 40 while the icon drawn in it is 24 by 24.
        /// </summary>
        private const int MeasuredContentWidthHeight = 40;
        private const int RenderedWidthHeight = 24;

        /// <summary>
        /// Rasterized once and then reused; every later draw uses the same 24 by 24 size, so the
        /// cached bitmap never needs to be rebuilt.
        /// </summary>
        private Bitmap? renderedImage;

        public MarkerIconDefinition IconDefinition { get; }

        internal ThreeSixtyDegreeMediaMarkerIconGalleryButton(MarkerIconDefinition iconDefinition)
        {
            IconDefinition = iconDefinition;
            ShowText = false;

            if (iconDefinition.DisplayName is not null)
            {
                ToolTip = new SuperToolTip(iconDefinition.DisplayName);
            }
        }

        /// <summary>
        /// Takes the padding off the 40-pixel content size; with 4 pixels of padding on each side,
        /// Horizontal is 8 and the width comes out as 32.
        /// </summary>
        protected override Size MeasureCore(RenderingContext context) =>
            new(MeasuredContentWidthHeight - Padding.Horizontal, MeasuredContentWidthHeight - Padding.Vertical);

        protected override Size MeasureContent() =>
            new(MeasuredContentWidthHeight, MeasuredContentWidthHeight);

        protected override void DrawContent(RenderingContext context, DrawState state)
        {
            var bounds = CalculateBounds();

            // The SVG is parsed and rasterized on the first draw and not in the constructor.
            if (renderedImage is null)
            {
                RenderImage();
            }
            context.Graphics.DrawImage(renderedImage, bounds);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                renderedImage?.Dispose();
            }
        }

        private void RenderImage()
        {
            var bounds = CalculateBounds();

            // Parses the icon's SVG text with the Svg library and renders it to a bitmap the size
            // of the centered bounds.
            var svgDocument = SvgDocument.FromSvg<SvgDocument>(IconDefinition.IconSvgString);
            renderedImage = svgDocument.ToBitmap(new(bounds.Width, bounds.Height));
        }

        private RectangleF CalculateBounds()
        {
            var rectangle = Bounds;
            // Centers a 24-pixel square inside the button; for 40-pixel bounds, each axis is
            // offset by (40 - 24) / 2 = 8.
            rectangle.Offset((rectangle.Width - RenderedWidthHeight) / 2, (rectangle.Height - RenderedWidthHeight) / 2);
            rectangle.Width = RenderedWidthHeight;
            rectangle.Height = RenderedWidthHeight;
            return rectangle;
        }
    }

    /// <summary>
    /// Lets one click handler read the icon definition from either the gallery buttons or the menu
    /// items.
    /// </summary>
    private interface IThreeSixtyDegreeMediaMarkerIconButton
    {
        public MarkerIconDefinition IconDefinition { get; }
    }

    /// <summary>
    /// A text-only menu entry that shows the definition's display name; the popup uses it for the
    /// no-icon and content-library choices.
    /// </summary>
    private sealed class ThreeSixtyDegreeMediaMarkerNoIconGalleryButton : RibbonMenuItem, IThreeSixtyDegreeMediaMarkerIconButton
    {
        public MarkerIconDefinition IconDefinition { get; }

        internal ThreeSixtyDegreeMediaMarkerNoIconGalleryButton(MarkerIconDefinition iconDefinition)
        {
            IconDefinition = iconDefinition;
            Text = IconDefinition.DisplayName;
        }
    }
}
