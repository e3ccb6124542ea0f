using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia
{
    /// <summary>
    /// The mouse cursors of a story: those its recordings show, each found by its id.
    /// </summary>
    [Serializable]
    public sealed class CursorContext
    {
        private readonly List<ICursorImageInfo> cursors = new List<ICursorImageInfo>();

        /// <summary>The cursors of the story.</summary>
        public IList<ICursorImageInfo> Cursors => cursors;

        /// <summary>The cursor with the given id; null when the story holds none.</summary>
        public ICursorImageInfo GetCursor(Guid id) => cursors.FirstOrDefault(cursor => cursor.Id == id);
    }
}
