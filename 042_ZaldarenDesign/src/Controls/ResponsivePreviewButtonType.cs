/*
 * Responsive preview buttons: five device views plus Properties, with None as 0.
 */
namespace Zaldaren.Design.Controls
{
    internal enum ResponsivePreviewButtonType
    {
        None,
        Desktop,
        TabletLandscape,
        TabletPortrait,
        PhoneLandscape,
        PhonePortrait,
        Properties
    }
}
