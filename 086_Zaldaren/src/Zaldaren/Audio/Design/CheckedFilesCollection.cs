using System.Collections;

namespace Zaldaren.Audio.Design;

/// <summary>
/// Collection with CheckedFileInfo elements
/// </summary>
public sealed class CheckedFilesCollection : CollectionBase
{
    /// <summary>
    /// Gets or sets the <see cref="CheckedFileInfo"/> at the specified index.
    /// </summary>
    public CheckedFileInfo this[int index]
    {
        get
        {
            // An index outside the range returns null instead of throwing; the setter does not
            // have this guard.
            if (index >= List.Count || index < 0)
                return null;

            return (CheckedFileInfo)List[index];
        }
        set => List[index] = value;
    }

    /// <summary>
    /// add specified file info object to the collection
    /// </summary>
    /// <param name="fileinfo"></param>
    public int Add(CheckedFileInfo fileinfo)
    {
        // No duplicate check is made here, unlike AudioSlidesCollection.Add.
        return List.Add(fileinfo);
    }
}
