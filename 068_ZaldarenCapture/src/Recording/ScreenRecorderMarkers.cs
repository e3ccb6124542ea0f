using System.Collections.Generic;

namespace Zaldaren.Capture.Recording;

    /// <summary>
    /// A collection used to store the mapping between service markers and input event markers
    /// </summary>
    public sealed class ScreenRecorderMarkers : Dictionary<int, int>
    {
        private readonly int affiliatedThreadId;

        public ScreenRecorderMarkers(int affiliatedThreadId)
        {
            this.affiliatedThreadId = affiliatedThreadId;
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate id, so each input marker id maps
        /// to exactly one service marker.
        /// </summary>
        public void AddMarker(int id, int markerid)
        {
           Add(id, markerid);
        }
    }
