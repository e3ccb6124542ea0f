/*
 * Reference-counted frame that reports the time range it covers.
 */
using System;

namespace Zaldaren.Replay.Platform {
    unsafe interface IFrame : IReferenceCounted {
        RationalTimeRange Range { get; }
    }
}
