using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Objects.Media;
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
    public abstract class bwSlideBase : bwDisplayObject, bwIObjectList, IPlayerTimeline
    {
        private bwStageObjectList m_lObjects;
        private bwTimeline m_oTimeline;
        private List<bwAnimation> m_lAnimations;
        private List<bwAudio> m_lAudio;

        protected bwSlideBase()
        {
        }

        /// <summary>Actions at a time go to the slide's timeline.</summary>
        public Events.Object.Slide.bwEvtTimeline AddAction(int time, Actions.bwAction action, Dictionary<Zaldaren.Translation.ILanguage, int> variantTimes = null)
        {
            return Timeline.AddAction(time, action, variantTimes);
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

        /// <summary>
        /// Every stage object on this slide, those inside groups and other object lists included.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public IEnumerable<bwStageObject> AllStageObjects => GetAllStageObjects(m_lObjects);

        public static IEnumerable<bwStageObject> GetAllStageObjects(bwStageObjectList list)
        {
            if (list?.Objects == null)
            {
                yield break;
            }

            foreach (bwStageObject stageObject in list.Objects)
            {
                yield return stageObject;
                if (stageObject is bwIObjectList nested)
                {
                    foreach (bwStageObject child in GetAllStageObjects(nested.Objects))
                    {
                        yield return child;
                    }
                }
            }
        }

        public bool ShouldSerializeAudioList()
        {
            return m_lAudio != null && m_lAudio.Count > 0;
        }

        /// <summary>
        /// The audio clips this slide plays (slide audio and sound objects), each once by its id.
        /// </summary>
        [XmlArray("audiolist")]
        [XmlArrayItem(typeof(bwAudio), ElementName = bwAudio.XML_NODE_NAME)]
        [JsonProperty(PropertyName = "audiolist")]
        public List<bwAudio> AudioList
        {
            get { return m_lAudio; }
            set { m_lAudio = value; }
        }

        public bwAudio FindAudio(string strId)
        {
            return m_lAudio?.Find(audio => audio.Id == strId);
        }

        /// <summary>
        /// Adds the audio unless one with its id is there already, and returns the one the slide
        /// holds; a null audio adds nothing.
        /// </summary>
        public bwAudio AddAudio(bwAudio audio)
        {
            if (audio == null)
            {
                return null;
            }

            bwAudio existing = FindAudio(audio.Id);
            if (existing != null)
            {
                return existing;
            }

            if (m_lAudio == null)
            {
                m_lAudio = new List<bwAudio>();
            }

            m_lAudio.Add(audio);
            return audio;
        }

        /// <summary>
        /// Adds the audio file at strUrl under the id, with its closed captions' files.
        /// </summary>
        public bwAudio AddAudio(string strId, string strUrl, int nDuration, long fileSize, string ccHtml5Url, string ccFlashUrl, string ccAmpUrl, string originalCaptionsFile)
        {
            return AddAudio(new bwAudio(strId)
            {
                Asset = CreateAudioAsset(strId, strUrl, nDuration, fileSize, ccHtml5Url, ccFlashUrl, ccAmpUrl, originalCaptionsFile)
            });
        }

        /// <summary>
        /// An audio asset for the file at strUrl; the slide holds nothing of it until an audio that
        /// uses it is added.
        /// </summary>
        public bwAsset CreateAudioAsset(string referenceId, string strUrl, int nDuration, long fileSize, string ccHtml5Url, string ccFlashUrl, string ccAmpUrl, string originalCaptionsFile)
        {
            return new bwAsset(bwAssetType.Audio, referenceId)
            {
                Url = strUrl,
                Html5Url = strUrl,
                Duration = nDuration,
                FileSize = fileSize,
                CaptionsHtml5Url = ccHtml5Url,
                CaptionsFlashUrl = ccFlashUrl,
                CaptionsAmpUrl = ccAmpUrl,
                OriginalCaptionsFile = originalCaptionsFile
            };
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
