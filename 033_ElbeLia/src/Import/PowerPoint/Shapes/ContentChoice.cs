/*
 * Names which fallback content kind applies. NoChoice is the default zero value.
 */
namespace ElbeLia.Import.PowerPoint.Shapes;

internal enum ContentChoice
{
    NoChoice,
    InkFallback,
    EquationFallback,
    OleGraphicFramePictureFallback,
    UnknownFallback
}
