using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// A group of stage objects which may be shuffled.
    /// </summary>
    public sealed class bwShuffleGroup : bwStageObject, bwIObjectList
    {
        // Explicitly implemented interface methods
        bwStageObjectList bwIObjectList.Objects { get => Objects; }
        /// <summary>
        /// Explicit interface members forward to the public ones; the lookup and flatten calls do
        /// nothing when the group has no list yet.
        /// </summary>
        void bwIObjectList.AddObject(bwStageObject stageObj) => AddObject(stageObj);
        bwStageObject bwIObjectList.GetObject(object tag) => Objects?.GetChild(tag);
        void bwIObjectList.FlattenObjects() => m_lObjects?.Flatten(this);

        // ---

        public const string XML_NODE_NAME = "shufflegroup";

        /// <summary>
        /// Stays null until the first AddObject or until Objects is set, so every reader checks for
        /// null.
        /// </summary>
        private bwStageObjectList m_lObjects;
        /// <summary>
        /// Groups shuffle unless told otherwise.
        /// </summary>
        private bool m_bShuffle = true;

        public bwShuffleGroup()
        {
        }

        public void AddObject(bwStageObject oObject)
        {
            if (m_lObjects == null)
            {
                m_lObjects = new bwStageObjectList();
            }

            // Children take the group's parent as their own, so they sit at the same level as the
            // group rather than under it; if the group's parent is set after adding, earlier
            // children keep the old value.
            oObject.ObjectParent = this.ObjectParent;
            m_lObjects.Add(oObject);
        }

        /// <summary>
        /// Returns null when the group has no list yet.
        /// </summary>
        public bwStageObject FindObject(string strId)
        {
            bwStageObject oResult = null;

            if (m_lObjects != null)
            {
                oResult = m_lObjects.FindObject(strId);
            }

            return (oResult);
        }

        /// <summary>
        /// List of stage objects which are contained within the group.
        /// </summary>
        [XmlElement("objects")]
        public bwStageObjectList Objects
        {
            get { return m_lObjects; }
            set { m_lObjects = value; }
        }

        /// <summary>
        /// True if the objects contained should be shuffled.
        /// False if just in the order specified.
        /// </summary>
        [XmlAttribute("shuffle")]
        public bool Shuffle
        {
            get => m_bShuffle;
            set => m_bShuffle = value;
        }

        [XmlAttribute("depth")]
        public override int Depth
        {
            // A stored depth of zero means the depth comes from the children: with child depths 5,
            // 3 and 9 the group reports 3. An existing but empty list falls back to the stored depth.
            get => m_nDepth == 0 ? m_lObjects?.Objects.Select(a => a.Depth).DefaultIfEmpty(m_nDepth).Min() ?? m_nDepth : m_nDepth;
        }

        internal override int DepthIncrement
        {
            // The group takes one depth slot per child, e.g. four children reserve four depths;
            // with no list the base increment is used.
            get => m_lObjects == null ? base.DepthIncrement : m_lObjects.Objects.Count;
        }

        /// <summary>
        /// Children are numbered starting from the group's own depth.
        /// </summary>
        internal override int StartingChildDepth => Depth;

        public override void AddSlideMapLink(Player.SlideMap.bwSlideMapRef slideRef, string absolutePath)
        {
            base.AddSlideMapLink(slideRef, absolutePath);

            // Links and assets are registered for the group itself first, then for each contained
            // object.
            if (Objects != null)
                Objects.AddSlideMapLink(slideRef, absolutePath);
        }

        public override void AddSlideMapAsset(Player.SlideMap.bwSlideMapRef slideRef)
        {
            base.AddSlideMapAsset(slideRef);

            if (Objects != null)
                Objects.AddSlideMapAsset(slideRef);
        }
    }
}
