/*
 * Delegate type for a function that maps one RationalTime value to another.
 */
using Zaldaren.Replay.Model.Project;

namespace Zaldaren.Replay.Platform {
    internal delegate RationalTime TimeMap(RationalTime value);
}
