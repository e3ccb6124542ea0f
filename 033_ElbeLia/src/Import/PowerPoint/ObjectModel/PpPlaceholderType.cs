/*
 * Placeholder type codes 1 to 18 plus -2, each tagged with a BaseName label ending in
 * "Placeholder". The mixed value gets a generic label rather than a type-specific one.
 */
using DisplayNameAttribute=System.ComponentModel.DisplayNameAttribute;

namespace ElbeLia.Import.PowerPoint.ObjectModel;

public enum PpPlaceholderType
{
    [BaseName("PowerPoint Placeholder")]
    ppPlaceholderMixed = -2,

    [BaseName("Title Placeholder")]
    ppPlaceholderTitle = 1,

    [BaseName("Body Placeholder")]
    ppPlaceholderBody = 2,

    /// <summary>
    /// Centered title (3) and plain title (1) are separate codes, as are the vertical variants 5, 6
    /// and 17, so a check for titles or bodies needs more than one value.
    /// </summary>
    [BaseName("Centered Title Placeholder")]
    ppPlaceholderCenterTitle = 3,

    [BaseName("Subtitle Placeholder")]
    ppPlaceholderSubtitle = 4,

    [BaseName("Vertical Title Placeholder")]
    ppPlaceholderVerticalTitle = 5,

    [BaseName("Vertical Body Placeholder")]
    ppPlaceholderVerticalBody = 6,

    [BaseName("Object Placeholder")]
    ppPlaceholderObject = 7,

    [BaseName("Chart Placeholder")]
    ppPlaceholderChart = 8,

    [BaseName("Bitmap Placeholder")]
    ppPlaceholderBitmap = 9,

    [BaseName("Media Clip Placeholder")]
    ppPlaceholderMediaClip = 10,

    [BaseName("Organization Chart Placeholder")]
    ppPlaceholderOrgChart = 11,

    [BaseName("Table Placeholder")]
    ppPlaceholderTable = 12,

    [BaseName("Slide Number Placeholder")]
    ppPlaceholderSlideNumber = 13,

    [BaseName("Header Placeholder")]
    ppPlaceholderHeader = 14,

    [BaseName("Footer Placeholder")]
    ppPlaceholderFooter = 15,

    [BaseName("Date Placeholder")]
    ppPlaceholderDate = 16,

    [BaseName("Vertical Object Placeholder")]
    ppPlaceholderVerticalObject = 17,

    [BaseName("Picture Placeholder")]
    ppPlaceholderPicture = 18,
}
