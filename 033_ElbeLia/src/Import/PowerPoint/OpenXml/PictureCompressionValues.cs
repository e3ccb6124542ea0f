/*
 * Picture compression levels with explicit values 0 to 4 and a lowercase Description token each;
 * Email is 0 and therefore the default.
 */
using System.ComponentModel;

namespace ElbeLia.Import.PowerPoint.OpenXml;

public enum PictureCompressionValues
{
    [Description("email")] Email = 0,

    [Description("hqprint")] HighQualityPrint = 3,

    [Description("none")] None = 4,

    [Description("print")] Print = 2,

    [Description("screen")] Screen = 1,
}
