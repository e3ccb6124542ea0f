using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    /// <summary>
    /// A bw object capable of rendering slides
    /// </summary>
    public sealed class bwSlideDraw : bwObject
    {
        /// <summary>
        /// The slide draw XML node name
        /// </summary>
        public const string XML_NODE_NAME = "slidedraw";

        /// <summary>
        /// Default constructor
        /// </summary>
        public bwSlideDraw()
        {
        }

        /// <summary>
        /// Slide draw constructor with the ID, shuffle settings and exit action
        /// </summary>
        /// <param name="strId">The slide draw ID</param>
        /// <param name="bShuffle">The shuffle flag</param>
        /// <param name="nShuffleCount">The number of slides to select from the shuffle</param>
        /// <param name="actExit">The action performed when exiting the slide draw</param>
        public bwSlideDraw(string strId, bool bShuffle, int nShuffleCount = 0, bwAction actExit = null)
            : base(strId)
        {
            // The shuffle fields are set directly rather than through their properties; the count
            // stays at 0 unless a value is passed.
            m_bShuffle = bShuffle;
            m_nShuffleCount = nShuffleCount;

            // A null exit action leaves ExitAction unset, so later code must treat it as optional.
            if (actExit != null)
            {
                // The given action is wrapped in a new bwSingleAction rather than stored as
                // passed, which matches the type that ExitAction serializes.
                m_actExitAction = new bwSingleAction(actExit);
            }
        }

        /// <inheritdoc/>
        public override void AddSlideMapLink(bwSlideMapRef slideRef, string absolutePath)
        {
            // The base link is added first, then the same slide map reference and path are passed
            // on to the exit action.
            base.AddSlideMapLink(slideRef, absolutePath);

            // ExitAction can be null when none was given to the constructor or when none was
            // loaded.
            if (ExitAction != null)
            {
                ExitAction.AddSlideMapLink(slideRef, absolutePath);
            }
        }

        /// <summary>
        /// Add a slide map reference for this slide draw to the slide map
        /// </summary>
        /// <param name="slideMap">The slide map</param>
        /// <param name="refType">The reference type</param>
        /// <param name="id">The parent id path</param>
        public void AddSlideMapRef(bwSlideMap slideMap, eSlideMapRefType refType, string id)
        {
            // Builds a dotted id path. With parent "scene1" and Id "draw2" the path becomes
            // "scene1.draw2"; with a null or empty parent it is just "draw2".
            if (!string.IsNullOrEmpty(id))
            {
                id = id + "." + Id;
            }
            else
            {
                id = Id;
            }

            // The reference is created with the full path, not the bare Id.
            var childSlideRef = new bwSlideMapRef(id, refType);

            // The reference is registered in the map before the links are attached to it.
            slideMap.AddSlideMapRef(childSlideRef);

            // This slide draw and its exit action are linked with the same reference and path.
            AddSlideMapLink(childSlideRef, id);
        }

        /// <summary>
        /// Add a slide reference to this slide draw
        /// </summary>
        /// <param name="refSlide">The slide reference to add</param>
        /// <returns>The added slide reference</returns>
        public bwSlideRef AddSlideRef(bwSlideRef refSlide)
        {
            // The list is created lazily, so SlideRefs stays null until the first slide is added
            // or a list is loaded.
            if (m_lSlideRefs == null)
            {
                m_lSlideRefs = new List<bwSlideRef>();
            }

            // Duplicate references are not checked for, so the same slide can be added twice.
            m_lSlideRefs.Add(refSlide);

            // The same instance is returned so the caller can keep setting its flags.
            return refSlide;
        }

        /// <summary>
        /// Add a slide reference to this slide draw
        /// </summary>
        /// <param name="strSlideId">The slide id that should be referenced</param>
        /// <returns>The added slide reference</returns>
        public bwSlideRef AddSlideRef(string strSlideId, bool bShuffleInclude = false, bool bLinkPrev = false, bool bLinkNext = false)
        {
            var refSlide = new bwSlideRef(strSlideId, bShuffleInclude, bLinkPrev, bLinkNext);

            return AddSlideRef(refSlide);
        }

        /// <summary>
        /// The LMS id
        /// </summary>
        [XmlAttribute("lmsid")]
        public string LMSId
        {
            get { return m_strLMSId; }
            set { m_strLMSId = value; }
        }


        /// <summary>
        /// The shuffle flag
        /// </summary>
        [XmlAttribute("shuffle")]
        public bool Shuffle
        {
            get { return m_bShuffle; }
            set { m_bShuffle = value; }
        }

        /// <summary>
        /// The shuffle count
        /// </summary>
        [XmlAttribute("shufflecount")]
        [JsonProperty(PropertyName = "shufflecount")]
        public int ShuffleCount
        {
            get { return m_nShuffleCount; }
            set { m_nShuffleCount = value; }
        }

        //track the last slide number played when this slide draw was displayed but only if it was playable in the scene. Used for LMS reporting to know where we left off.
        [XmlAttribute("slidenumberinscene")]
        [JsonProperty]
        public int SlideNumberInScene { get; set; }

        /// <summary>
        /// track the next-nav index so that when we resume, the slide draw can resume at a specific index.
        /// </summary>
        [XmlAttribute("navindex")]
        [JsonProperty(PropertyName = "navindex")]
        public int NavIndex
        {
            get { return m_nNavIndex; }
            set { m_nNavIndex = value; }
        }

        /// <summary>
        /// Current elapsed time modes
        /// </summary>
        [XmlAttribute("elapsedtimemode")]
        [JsonProperty(PropertyName = "elapsedtimemode")]
        public eElapsedTimeMode ElapsedTimeMode
        {
            get { return m_eElapsedTimeMode; }
            set { m_eElapsedTimeMode = value; }
        }

        /// <summary>
        /// The exit action
        /// </summary>
        [XmlElement("exitaction")]
        [JsonProperty(PropertyName = "exitaction")]
        [JsonConverter(typeof(NestedItemJsonConverter))]
        public bwSingleAction ExitAction
        {
            get { return m_actExitAction; }
            set { m_actExitAction = value; }
        }

        /// <summary>
        /// The slide references
        /// </summary>
        [XmlArray("sliderefs")]
        [JsonProperty(PropertyName = "sliderefs")]
        [XmlArrayItem(typeof(bwSlideRef), ElementName = "slideref")]
        public List<bwSlideRef> SlideRefs
        {
            get { return m_lSlideRefs; }
            set { m_lSlideRefs = value; }
        }

        // stores the shuffle flag
        private bool m_bShuffle = false;

        // stores the shuffle count; the number of slides that should be selected to play from the shuffle
        private int m_nShuffleCount = 0;
        private bwSingleAction m_actExitAction;
        private string m_strLMSId = "";
        /// <summary>
        /// A value of -1 means no nav index has been recorded yet.
        /// </summary>
        private int m_nNavIndex = -1;
        private eElapsedTimeMode m_eElapsedTimeMode;

        // stores the slide refs
        private List<bwSlideRef> m_lSlideRefs = null;
    }
}
