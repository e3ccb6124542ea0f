using System;

namespace Zaldaren.Replay.Model.Assets
{
    /// <summary>
    /// A media file that a project uses: its identity and where it lies.
    /// </summary>
    public interface IFileAsset
    {
        Guid Guid { get; }

        string FileName { get; }
    }
}
