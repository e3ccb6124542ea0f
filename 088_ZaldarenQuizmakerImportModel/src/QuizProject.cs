using System;
using System.IO;
using Zaldaren.IO;

namespace Zaldaren.QuizmakerImport.Model;

/// <summary>
/// A quiz project read from the old tool's story. The story itself stays in the domain that read it;
/// the files of its assets are copied to the temp folder, which outlives that domain.
/// </summary>
[Serializable()]
public sealed class QuizProject : ImportBase
{
    [NonSerialized]
    private readonly object story;

    public QuizProject(object story)
    {
        this.story = story;
        TempFolder = Directory.CreateDirectory(Path.Combine(PathHelper.GetTempPath(), Path.GetRandomFileName())).FullName;
    }

    public string TempFolder { get; private set; }

    /// <summary>
    /// The story's asset with the guid, or null when it has none.
    /// </summary>
    public object? FindAsset(Guid guid)
    {
        return InvokeMethod<object>(GetProperty<object>(story, "Assets")!, "FindAsset", guid);
    }
}
