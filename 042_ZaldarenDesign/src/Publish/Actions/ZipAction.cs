using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.Wpf.Icons;

namespace Zaldaren.Design.Publish.Actions;

/// <summary>
/// Zips the published files, under their paths relative to the output folder, into ZipFileName
/// beside the output folder (by default an archive named after the folder); a full path is kept.
/// </summary>
public class ZipAction : FilePublishAction
{
    public override IconType IconType => IconType.Zip;

    public override void Execute(IList<string> files)
    {
        if (files.Count == 0)
        {
            return;
        }

        var folder = string.IsNullOrEmpty(RelativePath) ? Path.GetDirectoryName(files[0]) : RelativePath;
        var fullFolder = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar);
        // A bare file name (the publish names the archive after the title) goes beside the folder too.
        var zipFileName = Path.Combine(Path.GetDirectoryName(fullFolder) ?? folder,
            string.IsNullOrEmpty(ZipFileName) ? Path.GetFileName(fullFolder) + ".zip" : ZipFileName);

        if (Zaldaren.IO.Zip.ZipFiles(files.ToArray(), ref zipFileName, folder))
        {
            NotifyExecuted();
        }
    }
}
