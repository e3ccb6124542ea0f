/*
 * Serializable holder for a minimum resolution, a reduction factor and jagged byte data.
 */
using System;
using System.Xml.Serialization;

namespace Zaldaren.Replay.Platform {
    [Serializable]
    class WaveformSummarySerializable {
        public RationalTime MinResolution;
        public int ReductionFactor;
        public byte[][] Data_v2;
    }
}
