/*
 * Unpacks the .ppta compound file that sits beside a .pptx into a PPTA folder under an output path
 * and rebuilds its folder tree on disk. ExtractCompoundFileFolder recurses through the folders and
 * checks every entry name with ChildPath. PptaIdFolderName gives the shortened folder name under
 * which the importers look up an object's content.
 */
using System;
using System.IO;
namespace ElbeLia.Import.PowerPoint.Studio;

internal static class PptaHelper
{
    public static string ExtractPptaContent(string pptxFilePathAndName, string outputPath)
    {
        // Only the extension changes: C:\deck\talk.pptx is looked up as C:\deck\talk.ppta. Returns
        // null when that file does not exist, so callers must handle a missing PPTA folder.
        var pptaPathAndName = Path.ChangeExtension(pptxFilePathAndName, ".ppta");
        if (!File.Exists(pptaPathAndName))
        {
            return null;
        }

        using var compoundFile = new Zaldaren.IO.Storage.CompoundFile();
        compoundFile.Open(pptaPathAndName, true);

        var pptaContentPath = Path.Combine(outputPath, "PPTA");
        ExtractCompoundFileFolder(compoundFile.Root, pptaContentPath);

        return pptaContentPath;
    }

    private static void ExtractCompoundFileFolder(Zaldaren.IO.Storage.Folder parentFolder, string outputPath)
    {
        // Depth-first: a folder's files are copied before its subfolders are visited, and the
        // finally block disposes the entries fetched at this level even when a copy throws.
        Directory.CreateDirectory(outputPath);

        Zaldaren.IO.Storage.File[] files = null;
        Zaldaren.IO.Storage.Folder[] folders = null;
        try
        {
            files = parentFolder.GetFiles();
            foreach (var file in files)
            {
                using var inputStream = file.OpenRead();
                using var outputStream = File.Create(ChildPath(outputPath, file.Name));
                inputStream.CopyTo(outputStream);
            }

            folders = parentFolder.GetFolders();
            foreach (var folder in folders)
            {
                string subOutputPath = ChildPath(outputPath, folder.Name);
                ExtractCompoundFileFolder(folder, subOutputPath);
            }
        }
        finally
        {
            if (files != null)
            {
                foreach (var file in files)
                {
                    file.Dispose();
                }
            }

            if (folders != null)
            {
                foreach (var folder in folders)
                {
                    folder.Dispose();
                }
            }
        }
    }

    private static string ChildPath(string folderPath, string name)
    {
        string childPath = Path.Combine(folderPath, name);
        // Adding a trailing separator makes the prefix test match whole folder names, so out\data
        // is not accepted as lying inside out\dat.
        string fullFolderPath = Path.TrimEndingDirectorySeparator(Path.GetFullPath(folderPath)) + Path.DirectorySeparatorChar;
        // An entry name such as ..\x, or a rooted path, resolves outside the folder and throws
        // instead of being written.
        if (!Path.GetFullPath(childPath).StartsWith(fullFolderPath, StringComparison.OrdinalIgnoreCase))
        {
            throw new Exception("Invalid compound file entry name");
        }

        return childPath;
    }

    public static string PptaIdFolderName(string id)
    {
        // Keeps the first six characters and appends ~1, so ABCDEFGH becomes ABCDEF~1; an id
        // shorter than six characters throws.
        return id[..6] + "~1";
    }
}
