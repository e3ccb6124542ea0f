/*
 * Table quick-styles gallery that lays out TableQuickStyleGalleryButton thumbnails in seven rows.
 */
namespace ElbeLia.Commands.TableCommands;

using Design;
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Design;

public sealed class TableStylesGallery : QuickStylesGallery
{
    const int GalleryRowCount = 7;

    public TableStylesGallery()
        : base(typeof(TableQuickStyleGalleryButton), GalleryRowCount, QuickStyleType.Table)
    {
    }

    /// <summary>
    /// The current style comes from the table shape, or is null when no table shape is set.
    /// </summary>
    protected override IQuickStyle QuickStyle => TableCommandContext.TableShape?.Appearance.QuickStyle;
}
