/*
 * Line-style codes: single and four double-line variants take 1 to 5, and -2 marks mixed.
 */
namespace ElbeLia.Import.PowerPoint.ObjectModel;

public enum MsoLineStyle
{
    msoLineStyleMixed = -2,

    msoLineSingle = 1,

    msoLineThinThin = 2,

    msoLineThinThick = 3,

    msoLineThickThin = 4,

    msoLineThickBetweenThin = 5,
}
