/*
 * Write-only access to the color, reached through ISolid.PrivateData.
 */
namespace Zaldaren.Design;

public interface ISolidPrivateData
{
    ThemeColor Color { set; }
}
