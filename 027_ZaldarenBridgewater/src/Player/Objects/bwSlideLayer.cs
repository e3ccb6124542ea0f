using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    /// <summary>
    /// A slide layer object
    /// </summary>
    public sealed class bwSlideLayer : bwSlideBase, IAnimatableSlide
    {
        /// <summary>
        /// Used by the constructor to turn the authoring presentation value into the player value.
        /// A value that is not in this map makes the lookup throw KeyNotFoundException.
        /// </summary>
        public static readonly Dictionary<SlideLayerPresentAs, bwSlideLayerPresentAs> PresentAsMap = new Dictionary<SlideLayerPresentAs, bwSlideLayerPresentAs>()
        {
            { SlideLayerPresentAs.Layer, bwSlideLayerPresentAs.Layer },
            { SlideLayerPresentAs.Dialog, bwSlideLayerPresentAs.Dialog },
        };


        /// <summary>
        /// Standard constructor
        /// </summary>
        public bwSlideLayer()
        {
        }

        /// <summary>
        /// Constructor using a custom drawing theme
        /// </summary>
        /// <param name="drawingTheme"></param>
        public bwSlideLayer(DrawingTheme drawingTheme) : base(drawingTheme)
        {
        }

        /// <summary>
        /// Constructor with the ID and the depth
        /// </summary>
        /// <param name="strId"></param>
        /// <param name="nDepth"></param>
        public bwSlideLayer(string strId, int nDepth, int nDuration, int nWidth, int nHeight, bool bModal = true, bool bPauseParent = true, bool bResume = false, bwBackground bgBackground = null, SlideLayerPresentAs presentAs = SlideLayerPresentAs.Layer, string labeledById = null, string describedById = null) : base(strId, nDuration, nWidth, nHeight, bResume, bgBackground)
        {
            // Modal and pause parent both default to true, both here and in the field
            // initializers.
            m_nDepth = nDepth;
            m_bModal = bModal;
            m_bPauseParent = bPauseParent;

            // Throws for any presentAs value other than Layer or Dialog.
            PresentAs = PresentAsMap[presentAs];
            LabeledById = labeledById;
            DescribedById = describedById;
        }

        /// <summary>
        /// The title or frienly name of this slide layer. This is just an alias for friendly name
        /// </summary>
        [XmlAttribute("title")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "title")]
        public string Title
        {
            // Reading and writing Title goes through FriendlyName, so both always hold the same
            // value.
            get => FriendlyName;
            set => FriendlyName = value;
        }

        /// <summary>
        /// Hide an object ID that is relative to the slide on display
        /// </summary>
        /// <param name="strId"></param>
        public void HideObject(string strId)
        {
            // The list is created lazily, so HideObjects is null until the first object is hidden
            // or a list is loaded.
            if (m_lHideObjects == null)
            {
                m_lHideObjects = new List<bwValueRef>();
            }

            // Each id is stored as a string-typed value reference, and duplicate ids are not
            // filtered out.
            m_lHideObjects.Add(new bwValueRef(eValueType.str, strId));
        }

        /// <summary>
        /// The list of objects to hide on display
        /// </summary>
        [XmlArray("hideobjectsondisplay")]
        [XmlArrayItem(typeof(bwValueRef), ElementName = "objref")]
        [Newtonsoft.Json.JsonProperty(PropertyName = "hideobjectsondisplay")]
        public List<bwValueRef> HideObjects
        {
            get { return m_lHideObjects; }
            set { m_lHideObjects = value; }
        }

        /// <summary>
        /// The modal flag
        /// </summary>
        [XmlAttribute("modal")]
        public bool Modal
        {
            get { return m_bModal; }
            set { m_bModal = value; }
        }

        /// <summary>
        /// The pause parent flag
        /// </summary>
        [XmlAttribute("pauseparent")]
        public bool PauseParent
        {
            get { return m_bPauseParent; }
            set { m_bPauseParent = value; }
        }

        /// <summary>
        /// The Depth of the slide layer. Slides with a higher depth renders in front of slides
        /// with a lower or equal depth. Slides with the same depth show as they are listed in the
        /// data xml.
        /// </summary>
        [XmlAttribute("depth")]
        public int Depth
        {
            get { return m_nDepth; }
            set { m_nDepth = value; }
        }

        /// <summary>
        /// The X Rotation position of the slide. This is relative
        /// to this slide if it is a slide and this slide layer if it
        /// is a slide layer.
        /// </summary>
        [XmlAttribute("rotatexpos")]
        public int RotateXPos
        {
            // Until a value is set, the rotation point defaults to the horizontal centre, using
            // integer division. A width of 801 gives 400. The -1 in the field is never returned
            // while unset.
            get { return m_bRotateXSet ? m_nRotateXPos : m_nWidth / 2; }
            // Any assignment, including one from deserialization, marks the value as explicit.
            // After that, width changes no longer move the rotation point.
            set { m_bRotateXSet = true; m_nRotateXPos = value; }
        }

        /// <summary>
        /// The Y Rotation position of the slide. This is relative
        /// to this slide if it is a slide and this slide layer if it
        /// is a slide layer.
        /// </summary>
        [XmlAttribute("rotateypos")]
        public int RotateYPos
        {
            // Until a value is set, the rotation point defaults to the vertical centre. A height
            // of 601 gives 300.
            get { return m_bRotateYSet ? m_nRotateYPos : m_nHeight / 2; }
            // Marks the Y rotation point as explicit, so it no longer follows the height.
            set { m_bRotateYSet = true; m_nRotateYPos = value; }
        }

        /// <summary>
        /// The tab index
        /// </summary>
        [XmlAttribute("tabindex")]
        public int TabIndex
        {
            get { return m_nTabIndex; }
            set { m_nTabIndex = value; }
        }

        /// <summary>
        /// Animation ID to use
        /// </summary>
        string IAnimatableSlide.AnimationId
        {
            // These are explicit interface members, so they can only be reached through an
            // IAnimatableSlide reference.
            get;
            set;
        }

        /// <summary>
        /// The slide transition animation
        /// </summary>
        eTransType IAnimatableSlide.TransitionType
        {
            get;
            set;
        }

        /// <summary>
        /// The wipe transition flag
        /// </summary>
        bool IAnimatableSlide.WipeTransition
        {
            get;
            set;
        }

        /// <summary>
        /// Set only from PresentAsMap in the full constructor; it keeps its default when the
        /// parameterless constructors are used.
        /// </summary>
        public bwSlideLayerPresentAs PresentAs
        {
            get;
            set;
        }

        public string LabeledById
        {
            get;
            set;
        }

        public string DescribedById
        {
            get;
            set;
        }

        /// <summary>
        /// How the layer's elapsed time counts toward its slide.
        /// </summary>
        [XmlAttribute("elapsedtimemode")]
        public eElapsedTimeMode ElapsedTimeMode
        {
            get;
            set;
        }

        /// <summary>
        /// The time the layer starts at; -1 when it starts when shown.
        /// </summary>
        [XmlAttribute("starttime")]
        public int StartTime
        {
            get;
            set;
        } = -1;

        private bool m_bRotateXSet;
        private bool m_bRotateYSet;
        private bool m_bModal = true;
        private bool m_bPauseParent = true;
        private int m_nDepth;
        private List<bwValueRef> m_lHideObjects;
        private int m_nRotateXPos = -1;
        private int m_nRotateYPos = -1;
        /// <summary>
        /// A value of -1 means no tab index has been assigned.
        /// </summary>
        private int m_nTabIndex = -1;

        /// <summary>
        /// The slide layer XML node name
        /// </summary>
        public const string XML_NODE_NAME = "slidelayer";
    }
}
