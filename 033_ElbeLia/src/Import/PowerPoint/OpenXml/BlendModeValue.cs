/*
 * Blend modes with implicit values 0 to 4, so reordering the members renumbers them.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml;

internal enum BlendModeValue
{
    Overlay,
    Multiply,
    Screen,
    Darken,
    Lighten,
}
