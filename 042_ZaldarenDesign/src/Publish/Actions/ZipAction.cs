using System.Collections.Generic;
using System.IO;
using System.Linq;
using Zaldaren.Wpf.Icons;

namespace Zaldaren.Design.Publish.Actions;

/// <summary>
/// Zips the published files, under their paths relative to the output folder, into ZipFileName
/// (by default an archive named after the output folder, beside it).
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
        var zipFileName = string.IsNullOrEmpty(ZipFileName)
            ? Path.Combine(Path.GetDirectoryName(Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar)) ?? folder,
                Path.GetFileName(Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar)) + ".zip")
            : ZipFileName;

        if (Zaldaren.IO.Zip.ZipFiles(files.ToArray(), ref zipFileName, folder))
        {
            NotifyExecuted();
        }
    }
}
