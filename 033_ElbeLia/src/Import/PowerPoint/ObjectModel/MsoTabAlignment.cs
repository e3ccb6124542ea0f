/*
 * Tab-stop alignment codes 1 to 4, with no mixed member and no zero.
 */
namespace ElbeLia.Import.PowerPoint.ObjectModel;

public enum MsoTabAlignment
{
    msoTabStopLeft = 1,

    msoTabStopCenter = 2,

    msoTabStopRight = 3,

    msoTabStopDecimal = 4,
}
