/*
 * Holds the preferred family and subfamily names read from a naming table.
 */
namespace Zaldaren.Drawing.DirectWrite;

public class OtfFamilyName
{
    public string PreferredFamily { get; set; }
    public string PreferredSubfamily { get; set; }
}
