/*
 * Returns the IAppearance for a given shape; the formatter context and the shape effects popup
 * contracts extend it.
 */
namespace Zaldaren.Design.UI.Ribbon
{
    public interface ILivePreviewAppearanceProvider
    {
        IAppearance GetAppearance(IShape shape);
    }
}
