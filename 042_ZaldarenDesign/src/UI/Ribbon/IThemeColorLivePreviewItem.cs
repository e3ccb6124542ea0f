/*
 * Live preview item that also exposes a ThemeColor and a Context string.
 */
namespace Zaldaren.Design.UI.Ribbon
{
    public interface IThemeColorLivePreviewItem : ILivePreviewItem
    {
        ThemeColor ThemeColor {get;}
        string Context { get; }

    }
}
