/*
 * Base for objects placed on a slide. It holds their position, scale, alpha, rotation pivot, tab
 * order, drag settings, colors, states, animations and per-link lookup tables, and serializes them
 * to XML and JSON. The lists, dictionaries and state group start as null and are created on the
 * first add. Html5Data is filled in from VectorData in two places: when a state is added, and when
 * Data is read for JSON output. Event support extends the base with pointer, drag, key, focus,
 * movement, screen, collision and submit events. Slide-map assets are passed on to Data and to
 * every state.
 */
using System;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Animations;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse;
using Zaldaren.Bridgewater.Player.Events.Object.Mouse.Drag;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Drawing.Theme;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Converters;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Abstract, so concrete stage objects derive from it; most properties are plain wrappers over
    /// the private fields declared near the end of the class.
    /// </summary>
    public abstract class bwStageObject : bwDisplayObject
    {
        public const string PropertyNameRawXPos = "RawXPos";
        public const string PropertyNameRawYPos = "RawYPos";
        public const string PropertyNameMidXOffset = "RotatedMidXOffset";
        public const string PropertyNameMidYOffset = "RotatedMidYOffset";

        #region Constructors and Destructors
        /// <summary>
        /// Unlike the other constructors, this one does not call UpdateMargins, so the margin
        /// fields keep their zero defaults.
        /// </summary>
        protected bwStageObject()
        {
        }

        /// <summary>
        /// UpdateMargins is virtual, so a derived override runs here before the derived constructor
        /// body, and any derived fields it reads are still at their initial values.
        /// </summary>
        protected bwStageObject(DrawingTheme drawingTheme) : base(drawingTheme)
        {
            this.UpdateMargins();
        }

        /// <summary>
        /// UpdateMargins runs before position and depth are assigned, so an override sees them as
        /// 0; bResume is passed on to the base unchanged.
        /// </summary>
        protected bwStageObject(string strId, int nXPos, int nYPos, int nWidth, int nHeight, int nDepth, bool bResume = false) :
            base(strId, nWidth, nHeight, bResume)
        {
            UpdateMargins();

            m_nXPos = nXPos;
            m_nYPos = nYPos;
            m_nDepth = nDepth;
        }
        #endregion Constructors and Destructors

        #region Draw methods

        /// <summary>
        /// Creates the list on first use and appends with no duplicate check; it returns the same
        /// instance that was passed in, so a caller can keep a reference.
        /// </summary>
        public bwColor AddColor(bwColor oColor)
        {
            if (m_lColors == null)
                m_lColors = new List<bwColor>();

            m_lColors.Add(oColor);

            return oColor;
        }

        public bwColor AddColor(string strName, bwFill oFill)
        {
            return AddColor(new bwColor(strName, oFill));
        }

        /// <summary>
        /// Both oState and oState.Data must be non-null, because Data is dereferenced. A state
        /// whose Name is already present is not added, and the argument is returned rather than the
        /// stored state.
        /// </summary>
        public bwObjectState AddState(bwObjectState oState)
        {
            if (m_lStates == null)
                m_lStates = new List<bwObjectState>();

            // The duplicate check runs before the Html5Data fill, so a rejected state is returned
            // with its data untouched.
            if (m_lStates.Find(state => state.Name == oState.Name) != null)
                return oState;

            //copy the vector data to Html5Data
            if (oState.Data.Html5Data == null && oState.Data.VectorData != null)
            {
                var data = oState.Data.VectorData;
                // Uses the raw VectorData bounds with no inset for line width. Example: Left 10,
                // Top 20, Right 110, Bottom 70 gives XPos 10, YPos 20, Width 100, Height 50, and
                // BorderWidth equal to MaxLineWidth.
                oState.Data.Html5Data = new bwHtml5Data
                {
                    Height = data.Bottom - data.Top,
                    Width = data.Right - data.Left,
                    XPos = data.Left,
                    YPos = data.Top,
                    BorderWidth = data.MaxLineWidth
                };
            }

            m_lStates.Add(oState);

            return oState;
        }

        public bwObjectState AddState(string strName, bwObjectData oObjectData)
        {
            return AddState(new bwObjectState(strName, oObjectData));
        }

        /// <summary>
        /// No duplicate check, so two animations with the same Id can coexist; FindAnimation then
        /// returns the first one added.
        /// </summary>
        public bwAnimation AddAnimation(bwAnimation oAnimation) {
            if (m_lAnimations == null)
                m_lAnimations = new List<bwAnimation>();

            m_lAnimations.Add(oAnimation);

            return oAnimation;
        }

        public bwAnimation AddAnimation(string strAnimationId, int nDuration) {
            // Fills in eAnimateByType.none and the fixed value 10 for the last two constructor
            // arguments.
            return AddAnimation(new bwAnimation(strAnimationId,nDuration,eAnimateByType.none,10));
        }

        /// <summary>
        /// Returns null both when no animation has been added and when no Id matches.
        /// </summary>
        public bwAnimation FindAnimation(string animationId)
        {
            if (m_lAnimations == null)
                return null;

            var target = m_lAnimations.Find(animation => animation.Id == animationId);

            return target;
        }

        #endregion

        /// <summary>
        /// The base decides first; only if it rejects the event is the type compared here. The
        /// comparison uses exact type equality, so a subclass of a listed event type is not
        /// accepted by this check.
        /// </summary>
        public override bool IsEventSupported(bwEvent evt)
        {
            bool bIsEventSupported = base.IsEventSupported(evt);

            if (!bIsEventSupported)
            {
                Type evtType = evt.GetType();

                bIsEventSupported = evtType == typeof(bwEvtRollover) ||
                                    evtType == typeof(bwEvtRollout) ||
                                    evtType == typeof(bwEvtRelease) ||
                                    evtType == typeof(bwEvtReleaseOutside) ||
                                    evtType == typeof(bwEvtClickOutside) ||
                                    evtType == typeof(bwEvtPress) ||
                                    evtType == typeof(bwEvtDoubleClick) ||
                                    evtType == typeof(bwEvtRightPress) ||
                                    evtType == typeof(bwEvtRightRelease) ||
                                    evtType == typeof(bwEvtDragStart) ||
                                    evtType == typeof(bwEvtDragEnd) ||
                                    evtType == typeof(bwEvtDragConnect) ||
                                    evtType == typeof(bwEvtDragDisconnect) ||
                                    evtType == typeof(bwEvtDragOver) ||
                                    evtType == typeof(bwEvtDragOut) ||
                                    evtType == typeof(bwEvtDragPathMouseEnd) ||
                                    evtType == typeof(bwEvtKeyPressed) ||
                                    evtType == typeof(bwEvtAnyKeyPressed) ||
                                    evtType == typeof(bwEvtReceiveFocus) ||
                                    evtType == typeof(bwEvtLoseFocus) ||
                                    evtType == typeof(bwEvtMoveComplete) ||
                                    evtType == typeof(bwEvtAnimationComplete) ||
                                    evtType == typeof(bwEvtOnScreen) ||
                                    evtType == typeof(bwEvtOffScreen) ||
                                    evtType == typeof(bwEvtCollisionStart) ||
                                    evtType == typeof(bwEvtCollisionEnd) ||
                                    evtType == typeof(bwEvtSubmitSlide);
            }
            return bIsEventSupported;
        }

        #region Properties

        /// <summary>
        /// Empty hook called from two of the constructors; derived classes override it to set the
        /// protected margin fields.
        /// </summary>
        public virtual void UpdateMargins()
        {
        }

        [XmlIgnore]
        [JsonIgnore]
        public override string FriendlyName
        {
            get
            {
                // The raw base name is used when present, otherwise Id.
                var name = base.FriendlyName ?? Id;

                //if we are using the name from the shape, let's check for var values 
                if (!string.IsNullOrEmpty(base.FriendlyName) && Data != null)
                {
                    var dataName = Data.FriendlyName;
                    if (!string.IsNullOrEmpty(dataName))
                    {
                        // A data name containing variable references is skipped, so the listed
                        // name never shows unresolved variable text.
                        if (!HasVariableText(dataName))
                            name = dataName;
                    }
                }

                // Falls back to the runtime type name when both the base name and Id are empty.
                if (string.IsNullOrEmpty(name))
                    name = GetType().Name;

                // Example: name "Rect", Width 1200, Height 40, XPos 10, YPos 5 gives "Rect
                // (1,200x40) (X:10;Y:5)"; N0 formatting uses the current culture's group
                // separator.
                return $"{name} ({Width:N0}x{Height:N0}) (X:{XPos:N0};Y:{YPos:N0})";
            }
            // Stores the raw name in the base; reading the property afterwards returns the
            // decorated form with size and position, not the value that was set.
            set => base.FriendlyName = value;
        }

        /// <summary>
        /// True when the text contains any of the three variable-reference markers.
        /// </summary>
        static bool HasVariableText(string text)
        {
            return text.Contains(VARIABLE_PLAYER_REF) ||
                   text.Contains(VARIABLE_PLAYERVARS_REF) ||
                   text.Contains(VARIABLE_SLIDE_REF);
        }

        [XmlIgnore]
        [JsonIgnore]
        public Dictionary<string, string> HotSpriteIndexes
        {
            get => m_nHotSpriteIndexes;
            set => m_nHotSpriteIndexes = value;
        }

        /// <summary>
        /// Creates the dictionary on first use; an existing linkId is overwritten, not duplicated.
        /// </summary>
        public void AddHotSpriteIndex(string linkId, string hotSpriteIndex)
        {
            if (m_nHotSpriteIndexes == null)
                m_nHotSpriteIndexes = new Dictionary<string, string>();

            m_nHotSpriteIndexes[linkId] = hotSpriteIndex;
        }

        public string GetHotSpriteIndex(string linkId)
        {
            string index;
            // Returns an empty string, never null, when there is no table or no entry for linkId.
            return m_nHotSpriteIndexes != null && m_nHotSpriteIndexes.TryGetValue(linkId, out index) ? index : string.Empty;
        }


        /// <summary>
        /// Same last-write-wins rule per linkId as the hot sprite table.
        /// </summary>
        public void AddVectorData(string linkId, bwVectorData vectorData)
        {
            if (m_nVectorData == null)
                m_nVectorData = new Dictionary<string, bwVectorData>();

            m_nVectorData[linkId] = vectorData;
        }

        public bwVectorData GetVectorData(Func<bwVectorData> createVectorData, string linkId)
        {
            // The factory is only invoked on a miss, and its result is not stored, so every miss
            // calls it again.
            return (m_nVectorData != null && m_nVectorData.ContainsKey(linkId)) ?
                        m_nVectorData[linkId] :
                        createVectorData();
        }

        public void AddHtml5Data(string linkId, bwHtml5Data html5Data)
        {
            if (m_nHtml5Data == null)
                m_nHtml5Data = new Dictionary<string, bwHtml5Data>();

            m_nHtml5Data[linkId] = html5Data;
        }

        public bwHtml5Data GetHtml5Data(string linkId)
        {
            // Returns null when there is no table or no entry for linkId.
            return (m_nHtml5Data != null && m_nHtml5Data.ContainsKey(linkId)) ?
                        (m_nHtml5Data[linkId]) : (null);
        }

        [XmlIgnore]
        [JsonIgnore]
        public System.Drawing.RectangleF Bounds => new System.Drawing.RectangleF(XPos, YPos, Width, Height);

        [XmlIgnore]
        [JsonIgnore]
        public object Cache { get; set; }

        [XmlIgnore]
        [JsonIgnore]
        public int ShadowSpriteIndex
        {
            get => m_nShadowSpriteIndex;
            set => m_nShadowSpriteIndex = value;
        }

        [XmlAttribute("shapemaskid")]
        [JsonProperty(PropertyName = "shapemaskId")]
        public string ShapeMaskId
        {
            get => m_strShapeMaskId;
            set => m_strShapeMaskId = value;
        }



        [XmlAttribute("xpos")]
        public int XPos
        {
            get => m_nXPos;
            set => m_nXPos = value;
        }

        [XmlAttribute("ypos")]
        public int YPos
        {
            get => m_nYPos;
            set => m_nYPos = value;
        }

        /// <summary>
        /// True only once TabEnabled has been assigned, which tells an explicit value apart from
        /// the default.
        /// </summary>
        public bool HasTabEnabled()
        {
            return m_bTabEnabled != null;
        }

        [XmlAttribute("tabindex")]
        public int TabIndex
        {
            get => m_nTabIndex;
            set => m_nTabIndex = value;
        }

        [XmlAttribute("tabenabled")]
        public bool TabEnabled
        {
            // An unset value reads as true.
            get => m_bTabEnabled ?? true;
            set => m_bTabEnabled = value;
        }

        public string ReferenceName { get; set; }

        public string MorphReferenceName { get; set; }

        [XmlAttribute("radiogroup")]
        public string RadioGroup { get; set; }

        /// <summary>
        /// XmlSerializer and Json.NET both honor ShouldSerialize methods; this one leaves
        /// radiogroup out when it is null or empty.
        /// </summary>
        public bool ShouldSerializeRadioGroup() {
            return !string.IsNullOrEmpty(this.RadioGroup);
        }

        [XmlAttribute("scalegroupid")]
        [JsonProperty(PropertyName = "scaleGroupId")]
        public string ScaleGroupId { get; set; }

        [XmlAttribute("scalealttext")]
        [JsonIgnore]
        public string ScaleAltText { get; set; }

        [XmlIgnore]
        [JsonProperty(PropertyName = "scaleAltText")]
        public string JsonScaleAltText => (ScaleAltTextRef != null) ? (null) : JsonUtils.EncodeVarText(this.ScaleAltText);

        [XmlElement("scaleAltTextL10nRef")]
        [JsonProperty(PropertyName = "scaleAltTextL10nRef")]
        public bwLanguageTextReference ScaleAltTextRef { get; set; }

        public bool ShouldSerializeScaleGroupId()
        {
            return (string.IsNullOrEmpty(this.ScaleGroupId) == false);
        }

        public bool ShouldSerializeScaleAltText()
        {
            return (string.IsNullOrEmpty(this.ScaleAltText) == false);
        }

        public bool ShouldSerializeScaleAltTextRef()
        {
            return (this.ScaleAltTextRef != null);
        }

        [XmlAttribute("xoffset")]
        public int XOffset
        {
            get => m_nXOffset;
            set => m_nXOffset = value;
        }

        [XmlAttribute("yoffset")]
        public int YOffset
        {
            get => m_nYOffset;
            set => m_nYOffset = value;
        }

        [XmlAttribute("rotatexpos")]
        [JsonNumericValueConverterOverride(NumericValueConverterBehavior.HighPrecision)]
        public double RotateXPos
        {
            get
            {
                // Until the setter runs, the pivot tracks the current width. Example: Width 101
                // gives 50.5 before truncation by NumericValueConverter.
                double dValue = this.m_nRotateXPos;

                if(m_bRotateXSet == false)
                {
                    dValue = m_nWidth / 2f;
                }

                return NumericValueConverter.TruncateHighPrecisionValue(dValue);
            }
            set
            {
                // Setting the value marks it explicit, and there is no way to clear the flag. From
                // then on, width changes no longer move the pivot.
                m_bRotateXSet = true;
                m_nRotateXPos = value;
            } 
        }

        [XmlAttribute("rotateypos")]
        [JsonNumericValueConverterOverride(NumericValueConverterBehavior.HighPrecision)]
        public double RotateYPos
        {
            get
            {
                // Same rule as RotateXPos, but using the current height.
                double dValue = this.m_nRotateYPos;

                if (m_bRotateYSet == false)
                {
                    dValue = m_nHeight / 2f;
                }

                return NumericValueConverter.TruncateHighPrecisionValue(dValue);
            }
            set
            {
                m_bRotateYSet = true;
                m_nRotateYPos = value;
            }
        }

        [XmlAttribute("xscale")]
        [JsonProperty(PropertyName = "scaleX")]
        public int XScale
        {
            get => m_nXScale;
            set => m_nXScale = value;
        }

        [XmlAttribute("yscale")]
        [JsonProperty(PropertyName = "scaleY")]
        public int YScale
        {
            get => m_nYScale;
            set => m_nYScale = value;
        }

        [XmlAttribute("alpha")]
        public int Alpha
        {
            get => m_nAlpha;
            set => m_nAlpha = value;
        }

        [XmlAttribute("rotation")]
        public virtual float Rotation
        {
            get => m_nRotation;
            set => m_nRotation = value;
        }

        [XmlAttribute("depth")]
        public virtual int Depth
        {
            get => m_nDepth;
            set => m_nDepth = value;
        }

        [XmlAttribute("scrolling")]
        public bool Scrolling
        {
            get => m_bScrolling;
            set => m_bScrolling = value;
        }

        [XmlAttribute("shufflelock")]
        public bool ShuffleLock
        {
            get => m_bShuffleLock;
            set => m_bShuffleLock = value;
        }

        /// <summary>
        /// Leaves the colors element out when the list is null or empty.
        /// </summary>
        public bool ShouldSerializeColors()
        {
            return m_lColors != null && m_lColors.Count > 0;
        }

        [XmlArray("colors")]
        [XmlArrayItem(typeof(bwColor), ElementName = "color")]
        public List<bwColor> Colors
        {
            get => m_lColors;
            set => m_lColors = value;
        }

        [XmlElement("dragdrop")]
        [JsonProperty(PropertyName = "dragdrop")]
        public bwDragDropProperties DragDropProperties
        {
            get => m_oDragDropProperties;
            set => m_oDragDropProperties = value;
        }

        [XmlElement("dragpath")]
        [JsonProperty(PropertyName = "dragpath")]
        public bwDragPathProperties DragPathProperties
        {
            get => m_oDragPathProperties;
            set => m_oDragPathProperties = value;
        }

        [XmlElement("dragrotation")]
        [JsonProperty(PropertyName = "dragrotation")]
        public bwDragRotationProperties DragRotationProperties
        {
            get => m_oDragRotationProperties;
            set => m_oDragRotationProperties = value;
        }

        /// <summary>
        /// Virtual so a derived class can suppress the data element.
        /// </summary>
        public virtual bool ShouldSerializeData()
        {
            return true;
        }

        protected bwObjectData m_oData = null;

        /// <summary>
        /// If the Data is not null, the Data's Html5Data is null and VectorData is not null,
        /// create an Html5Data instance and pass it the necessary values
        /// </summary>
        private void InitializeHtml5DataFromVectorData()
        {
            // Returns without change when there is no Data, when Html5Data is already set, or when
            // there is no VectorData to derive it from.
            if (Data == null ||
                (Data.Html5Data != null) ||
                (Data.VectorData == null))
                return;

            var vData = Data.VectorData;
            // Unlike AddState, this insets the box by the line width on every side. Example: Left
            // 10, Top 20, Right 110, Bottom 70, MaxLineWidth 2 gives x 12, y 22, width 96, height
            // 46, border 2.
            Data.Html5Data = new bwHtml5Data(null,
                vData.Left + vData.MaxLineWidth,
                vData.Top + vData.MaxLineWidth,
                vData.Right - vData.Left - (vData.MaxLineWidth * 2),
                vData.Bottom - vData.Top - (vData.MaxLineWidth * 2),
                vData.MaxLineWidth);
        }

        [XmlElement("data")]
        [JsonIgnore]
        public bwObjectData Data
        {
            get => m_oData;
            set => m_oData = value;
        }

        //this is so that all the properties of Data are at the root of the JSON object.
        [XmlIgnore]
        [JsonProperty(PropertyName = "data")]
        public bwObjectData JsonHtml5Data
        {
            // Reading this getter can change Data by filling in Html5Data. After the first fill,
            // later reads leave it as is.
            get
            {
                InitializeHtml5DataFromVectorData();
                return this.Data;
            }
        }

        [XmlElement("mask")]
        [JsonProperty(PropertyName = "mask")]
        public bwMaskData MaskData
        {
            get => m_oMaskData;
            set => m_oMaskData = value;
        }

        public bool ShouldSerializeStates()
        {
            return m_lStates != null && m_lStates.Count > 0;
        }

        [XmlArray("states")]
        [XmlArrayItem(typeof(bwObjectState), ElementName = "state")]
        public List<bwObjectState> States
        {
            get => m_lStates;
            set => m_lStates = value;
        }

        public bool ShouldSerializeAnimations()
        {
            return m_lAnimations != null && m_lAnimations.Count > 0;
        }

        [XmlArray("animations")]
        [XmlArrayItem(typeof(bwAnimation), ElementName = "animation")]
        public List<bwAnimation> Animations
        {
            get => m_lAnimations;
            set => m_lAnimations = value;
        }

        [XmlAttribute("markerType")]
        [XmlIgnore]
        [JsonProperty(PropertyName = "markerType")]
        public eMarkerType? MarkerAnimationType {
            get { return this.m_markerType; }
            set { this.m_markerType = value; }
        } private eMarkerType? m_markerType = null;

        #endregion Properties

        #region Private Members

        /// <summary>
        /// Scales and alpha start at 100; positions start at 0.
        /// </summary>
        private int m_nXPos = 0, m_nYPos = 0, m_nXScale = 100, m_nYScale = 100, m_nAlpha=100;
        protected double m_nRotateXPos = 0.0, m_nRotateYPos = 0.0;
        /// <summary>
        /// Nullable so that "never set" can be told apart from an explicit false.
        /// </summary>
        bool? m_bTabEnabled = null;

        protected float m_nRotation = 0;
        protected int m_nDepth = 0;
        private int m_nTabIndex = -1;
        /// <summary>
        /// Protected so UpdateMargins overrides can set them.
        /// </summary>
        protected int m_nMarginLeft = 0, m_nMarginRight = 0, m_nMarginTop = 0, m_nMarginBottom = 0;
        private bool m_bShuffleLock = false;
        /// <summary>
        /// Scrolling is on by default; ShuffleLock is off.
        /// </summary>
        private bool m_bScrolling = true;
        int m_nShadowSpriteIndex = -1;
        string m_strShapeMaskId = "";
        private Dictionary<string, string> m_nHotSpriteIndexes;
        private Dictionary<string, bwVectorData> m_nVectorData;
        private Dictionary<string, bwHtml5Data> m_nHtml5Data;
        bwMaskData m_oMaskData = null;
        protected List<bwObjectState> m_lStates = null;
        List<bwAnimation> m_lAnimations = null;


        /// <summary>
        /// Flags to track if we are setting the rotate offset values
        /// </summary>
        bool m_bRotateXSet = false, m_bRotateYSet = false;

        /// <summary>
        /// Let us know where to offset the content
        /// </summary>
        int m_nXOffset = 0, m_nYOffset = 0;

        List<bwColor> m_lColors = null;

        bwDragDropProperties m_oDragDropProperties = null;
        bwDragPathProperties m_oDragPathProperties = null;
        bwDragRotationProperties m_oDragRotationProperties = null;
        #endregion Private Members

        #region State Objects
        /// <summary>
        /// Null until the first state object or action is added; HasStateGroup reports this.
        /// </summary>
        private bwStateGroup m_oStateGroup = null;

        /// <summary>
        /// Creates the group on first use, then delegates to it.
        /// </summary>
        public void AddStateObject(bwStageObject oObject)
        {
            if (m_oStateGroup == null)
                m_oStateGroup = new bwStateGroup();

            m_oStateGroup.AddObject(oObject);
        }

        /// <summary>
        /// Shares the lazily created group with AddStateObject, so objects and action states end up
        /// in one group.
        /// </summary>
        public void AddStateAction(bwActionState oState)
        {
            if (m_oStateGroup == null)
                m_oStateGroup = new bwStateGroup();

            m_oStateGroup.AddActionState(oState);
        }

        [XmlIgnore]
        [JsonIgnore]
        public bool HasStateGroup => m_oStateGroup != null;

        [XmlIgnore]
        [JsonIgnore]
        public bwStateGroup StateGroup => m_oStateGroup;

        #endregion

        /// <summary>
        /// Registers with the base first, then with Data and each state when they exist; null Data
        /// or States are skipped.
        /// </summary>
        public override void AddSlideMapAsset(bwSlideMapRef slideRef)
        {
            base.AddSlideMapAsset( slideRef);

            if (Data != null)
                Data.AddSlideMapAsset(slideRef);

            if (States != null)
                foreach (var state in States)
                    state.AddSlideMapAsset(slideRef);
        }
    }
}
