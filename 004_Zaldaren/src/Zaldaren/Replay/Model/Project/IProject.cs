using System;
using System.Collections.Generic;
using Zaldaren.Replay.Model.Media;

namespace Zaldaren.Replay.Model.Project
{
    /// <summary>
    /// A project: the media it is made of and how long it plays.
    /// </summary>
    public interface IProject
    {
        TimeSpan Duration { get; }

        IEnumerable<IMedia> Media { get; }
    }
}
