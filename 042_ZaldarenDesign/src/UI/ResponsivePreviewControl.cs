using System.IO;
using System.Windows.Forms;
using Zaldaren.IO;

namespace Zaldaren.Design.UI;

/// <summary>
/// The control that shows the responsive preview. Only the part that the player template preview
/// calls stands here: opening the folder of a preview's output.
/// </summary>
public partial class ResponsivePreviewControl : UserControl
{
    /// <summary>
    /// Opens the folder that holds the preview page in a file manager window.
    /// </summary>
    public static void OpenPreviewOutputFolder(string previewPath)
    {
        FileHelper.TryOpenFolderInExplorerWindow(Path.GetDirectoryName(previewPath));
    }
}
