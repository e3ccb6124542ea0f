/*
 * Writing context that holds a state flag set, a Push and Pop pair for part containers, and
 * lookups for parts, media data parts and written features.
 */
using System;
using Zaldaren.DataModel.Package;

namespace Zaldaren.DataModel
{
    /// <summary>
    /// Each value is a power of two, so values combine; for example, File | AutoSave is 5, and None
    /// is 0.
    /// </summary>
    [Flags]
    public enum ModelWriterContextState
    {
        None = 0,
        File = 1,
        Theme = 2,
        AutoSave = 4,
        Clipboard = 8
    }

    public interface IModelWriterContext
    {
        object Context { get; }

        ModelWriterContextState State { get; }

        IMediaDataPart GetMediaDataPart(string targetName);
        void Push(IPartContainer container);
        IPartContainer Pop();
        IPart GetPartById(string partId);
        bool MediaDataPartExists(string targetName);

        bool ContainsWrittenFeature(string manifestFeatureName);
    }
}
