using System;
using System.Collections.Generic;

namespace Zaldaren.Audio.Design;

/// <summary>The source files of a working file; disposing it closes them all.</summary>
public sealed class SourceFiles : List<SourceFile>, IDisposable
{
    /// <summary>The source file read from the named file, or null.</summary>
    public SourceFile Find(string filename) =>
        Find(f => f != null && f.FileName.Length > 0 && string.Equals(f.FileName, filename, StringComparison.OrdinalIgnoreCase));

    /// <summary>Opens the named file as a source file and adds it.</summary>
    public SourceFile Add(string filename)
    {
        var source = new SourceFile(filename);
        Add(source);
        return source;
    }

    /// <summary>Closes all the source files and empties the list.</summary>
    public void ClearFiles()
    {
        foreach (var file in this)
            file?.Dispose();
        Clear();
    }

    public void Dispose() => ClearFiles();
}
