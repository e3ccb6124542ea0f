/*
 * Describes one audio source in one of two shapes. The internal constructor fills the XP index and
 * name. The public one fills the Vista names, wave ID and mixer component type. Both store the
 * device index in id and keep the device name. Text output and equality both go through the Vista
 * full name.
 */
using System;

namespace Zaldaren.Capture.Model
{
    public sealed class SoundSource : IEquatable<SoundSource>
    {
        readonly string vistaSourceFullName = "";
        readonly string vistaSourceName = "";
        int vistaWaveID;
        readonly int lineID;

        readonly string deviceName = "";
        readonly string sourceName = "";
        readonly int componentType;
        public int id;

        /// <summary>
        /// The Vista fields keep their empty defaults and componentType stays 0, so IsMicrophone is
        /// false and ToString returns an empty string here.
        /// </summary>
        internal SoundSource(int deviceIndex,
                             int sourceIndex,
                             string deviceName,
                             string sourceName)
        {
            id = deviceIndex;

            this.deviceName = deviceName;
            XpSourceIndex = sourceIndex;
            XpSourceName = sourceName;
        }

        public SoundSource(int deviceIndex,
                           string deviceName,
                           string vistaSourceName,
                           string vistaSourceFullName,
                           int vistaWaveID,
                           int componentType)
        {
            id = deviceIndex;

            this.deviceName = deviceName;
            this.vistaSourceName = vistaSourceName;
            this.vistaSourceFullName = vistaSourceFullName;
            this.vistaWaveID = vistaWaveID;
            this.componentType = componentType;
        }

        public string VistaSourceFullName => vistaSourceFullName;

        public string VistaSourceName => vistaSourceName;

        public int VistaSourceWaveID
        {
            get => vistaWaveID;
            set => vistaWaveID = value;
        }

        public int XpSourceIndex { get; set; }

        public string XpSourceName { get; set; }

        public int SourceID => lineID;

        /// <summary>
        /// True only when componentType equals 0x1000 + 3, which is 0x1003.
        /// </summary>
        public bool IsMicrophone =>
            componentType == MixerLine.MIXERLINE_COMPONENTTYPE_SRC_MICROPHONE;

        public int Id => id;

        public string DeviceName => deviceName;

        public string SourceName => sourceName;

        public int ComponentType => componentType;

        public override string ToString()
        {
            // Concatenating with an empty string turns a null full name into an empty string.
            return "" + VistaSourceFullName;
        }

        /// <summary>
        /// For full name Line In on device Card A this yields Line In (Card A).
        /// </summary>
        public string FullName => ToString() + " (" + deviceName + ")";

        /// <summary>
        /// Device, id and wave ID are ignored; only the Vista full names must match, compared
        /// case-sensitively.
        /// </summary>
        public bool Equals(SoundSource other)
        {
            return other != null &&
                   ToString()
                       .Equals(other.ToString(),
                               StringComparison.Ordinal);
        }

        sealed class MixerLine
        {
            public const int MIXERLINE_COMPONENTTYPE_SRC_FIRST = 0x00001000;

            public const int MIXERLINE_COMPONENTTYPE_SRC_MICROPHONE =
                MIXERLINE_COMPONENTTYPE_SRC_FIRST + 3;
        }
    }
}
