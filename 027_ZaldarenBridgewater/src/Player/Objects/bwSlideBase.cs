using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Drawing.Theme;
using Zaldaren.Translation;

namespace Zaldaren.Bridgewater.Player.Objects
{
    /// <summary>
    /// Base of slides and slide layers: the stage objects on them, their timeline and their
    /// animations.
    /// </summary>
    public abstract class bwSlideBase : bwDisplayObject, bwIObjectList
    {
        private bwStageObjectList m_lObjects;
        private bwTimeline m_oTimeline;
        private List<bwAnimation> m_lAnimations;

        protected bwSlideBase()
        {
        }

        protected bwSlideBase(DrawingTheme drawingTheme)
            : base(drawingTheme)
        {
        }

        protected bwSlideBase(string strId, int nDuration, int nWidth, int nHeight, bool bResume = false, bwBackground bgBackground = null)
            : base(strId, nWidth, nHeight, bResume, bgBackground)
        {
            Timeline = new bwTimeline { Duration = nDuration };
        }

        /// <summary>
        /// The slide this belongs to: a layer answers its parent slide.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public virtual bwSlide Slide => ObjectParent as bwSlide;

        [XmlElement("objects")]
        [JsonProperty(PropertyName = "objects")]
        public bwStageObjectList Objects
        {
            get { return m_lObjects; }
            set { m_lObjects = value; }
        }

        [XmlElement("timeline")]
        [JsonProperty(PropertyName = "timeline")]
        public bwTimeline Timeline
        {
            get { return m_oTimeline; }
            set
            {
                m_oTimeline = value;
                if (value != null)
                {
                    value.ObjectParent = this;
                }
            }
        }

        /// <summary>
        /// The slide's own button colours; they go into the player's CSS, not its data.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public List<Frame.bwColorGroup> ColorGroups { get; set; }

        /// <summary>
        /// With every language combined into one output, the reference by which the player finds the
        /// slide's timeline of the shown language; null otherwise.
        /// </summary>
        public Data.bwLanguageTimelineReference TimelineRef { get; set; }

        public bool ShouldSerializeAnimations()
        {
            return m_lAnimations != null && m_lAnimations.Count > 0;
        }

        [XmlArray("animations")]
        [XmlArrayItem(typeof(bwAnimation), ElementName = "animation")]
        [JsonProperty(PropertyName = "animations")]
        public List<bwAnimation> Animations
        {
            get { return m_lAnimations; }
            set { m_lAnimations = value; }
        }

        public bwAnimation AddAnimation(bwAnimation animation)
        {
            if (m_lAnimations == null)
            {
                m_lAnimations = new List<bwAnimation>();
            }

            m_lAnimations.Add(animation);
            return animation;
        }

        /// <summary>
        /// The timeline in the given language, under this slide's id.
        /// </summary>
        public bwLanguageTimeline GetTimelineForLanguage(ILanguage language)
        {
            return Timeline.ToLanguageTimeline(this, language);
        }

        public void AddObject(bwStageObject oObject)
        {
            if (m_lObjects == null)
            {
                m_lObjects = new bwStageObjectList();
            }

            oObject.ObjectParent = this;
            m_lObjects.Add(oObject);
        }

        public virtual bwStageObject FindObject(string strId)
        {
            return m_lObjects?.FindObject(strId);
        }

        bwStageObjectList bwIObjectList.Objects => Objects;

        void bwIObjectList.AddObject(bwStageObject stageObj)
        {
            AddObject(stageObj);
        }

        bwStageObject bwIObjectList.GetObject(object tag)
        {
            return m_lObjects?.GetChild(tag);
        }

        void bwIObjectList.FlattenObjects()
        {
            m_lObjects?.Flatten(this);
        }

        public override void AddSlideMapLink(bwSlideMapRef slideRef, string absolutePath)
        {
            base.AddSlideMapLink(slideRef, absolutePath);
            m_lObjects?.AddSlideMapLink(slideRef, absolutePath);
        }

        public override void AddSlideMapAsset(bwSlideMapRef slideRef)
        {
            base.AddSlideMapAsset(slideRef);
            m_lObjects?.AddSlideMapAsset(slideRef);
        }
    }
}
