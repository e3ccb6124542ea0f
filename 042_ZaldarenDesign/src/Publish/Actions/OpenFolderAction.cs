using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Wpf.Icons;

namespace Zaldaren.Design.Publish.Actions;

/// <summary>
/// Opens the output folder with the published files selected.
/// </summary>
public class OpenFolderAction : FilePublishAction
{
    public override IconType IconType => IconType.OpenFolder;

    public override void Execute(IList<string> files)
    {
        if (files.Count == 0)
        {
            return;
        }

        var folder = string.IsNullOrEmpty(RelativePath) ? Path.GetDirectoryName(files[0]) : RelativePath;
        shell32.OpenFolderAndSelectFiles(folder, files.Select(Path.GetFileName).ToArray());
        NotifyExecuted();
    }
}
