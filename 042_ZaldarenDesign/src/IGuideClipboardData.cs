/*
 * Clipboard payload carrying a single guide.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design;

public interface IGuideClipboardData
{
    #region properties
    IGuide Guide { get; }
    #endregion
}
