namespace Zaldaren.Ribbon;

/// <summary>
/// When a gallery button fills its background.
/// </summary>
public enum GalleryButtonBackgroundFillMode
{
    Always,
    InRibbonOnly,
}
