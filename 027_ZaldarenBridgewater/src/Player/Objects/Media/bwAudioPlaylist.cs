/*
 * Holds one audio playlist for XmlSerializer: an id, a loop flag and a volume as attributes, and
 * two string lists of slide ids and filenames as nested arrays. Both lists start null and are
 * created on the first AddSlideId or AddFilename call. A playlist with nothing added therefore
 * returns null from SlideIds and Filenames, and callers must check for that.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Media
{
    public sealed class bwAudioPlaylist : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "audioplaylist";

        /// <summary>
        /// Defaults are an empty id and volume 100. The parameterless constructor keeps them, and
        /// XmlSerializer needs that constructor.
        /// </summary>
        private bool m_bLoop;
        private List<string> m_lSlideIds;
        private List<string> m_lFilenames;
        private string m_strId = "";
        private int m_nVolume = 100;

        public bwAudioPlaylist()
        {}

        /// <summary>
        /// The optional arguments default to the same values as the fields, so new
        /// bwAudioPlaylist("a") equals setting only Id.
        /// </summary>
        public bwAudioPlaylist(string strId, bool bLoop = false, int nVolume = 100)
        {
            m_strId = strId;
            m_bLoop = bLoop;
            m_nVolume = nVolume;
        }

        /// <summary>
        /// Duplicates and null entries are kept as given, in call order.
        /// </summary>
        public void AddSlideId(string strSlideId)
        {
            if (m_lSlideIds == null)
            {
                m_lSlideIds = new List<string>();
            }

            m_lSlideIds.Add(strSlideId);
        }

        public void AddFilename(string strFilename)
        {
            if (m_lFilenames == null)
            {
                m_lFilenames = new List<string>();
            }

            m_lFilenames.Add(strFilename);
        }

        [XmlAttribute("id")]
        public string Id
        {
            get
            {
                return m_strId;
            }
            set
            {
                m_strId = value;
            }
        }

        [XmlAttribute("loop")]
        public bool Loop
        {
            get
            {
                return m_bLoop;
            }
            set
            {
                m_bLoop = value;
            }
        }

        /// <summary>
        /// No range check is made, so any int is stored and serialized.
        /// </summary>
        [XmlAttribute("volume")]
        public int Volume
        {
            get
            {
                return m_nVolume;
            }
            set
            {
                m_nVolume = value;
            }
        }

        /// <summary>
        /// For example, after AddSlideId("s1") this writes a slideids element holding one slideid
        /// element with text s1.
        /// </summary>
        [XmlArray("slideids"), XmlArrayItem(typeof(string), ElementName = "slideid")]
        public List<string> SlideIds
        {
            get
            {
                return m_lSlideIds;
            }
            set
            {
                // The given list is stored by reference, not copied, so later changes to it show
                // here.
                m_lSlideIds = value;
            }
        }

        [XmlArray("filenames"), XmlArrayItem(typeof(string), ElementName = "filename")]
        public List<string> Filenames
        {
            get
            {
                return m_lFilenames;
            }
            set
            {
                m_lFilenames = value;
            }
        }
    }
}
