/*
 * Read-only view holding only a name, exposed as IThemeColors.PrivateData.
 */
namespace Zaldaren.Drawing.Theme
{
    public interface IThemeColorsPrivateData
    {
        string Name { get; }
    }
}
