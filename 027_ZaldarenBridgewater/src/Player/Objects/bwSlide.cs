/*
 * Models one slide: its own stage content through bwSlideBase, plus optional slide layers,
 * imported layer refs, interactions, a presenter ref and per-language string tables, with
 * attributes that map to XML and JSON. The Add methods create their lists lazily, and the Find
 * methods search a list in order and return the first match or null. The ShouldSerialize methods
 * drop empty lists, drop layer, presenter and interaction data depending on ConformanceLevel, and
 * drop transition timing when the type is a tween. AddSlideMapRef builds the slide's absolute
 * path, registers it in a slide map, then adds links and assets for the slide, its layers and its
 * presenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Events.Object.Slide;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Translation;

namespace Zaldaren.Bridgewater.Player.Objects
{
    [DataContract]
    [XmlRoot(XML_NODE_NAME)]
    public sealed class bwSlide : bwSlideBase, IAnimatableSlide
    {
        public const string XML_NODE_NAME = "slide";
        internal const string SlideLayersJsonPropeertyName = "slideLayers";
        private string m_strTitle = "";
        private string m_strVideoZoomId = "";
        private bool m_bScrolling = false;
        /// <summary>
        /// Holds eTransType values combined as bit flags; TransitionString converts between this
        /// value and its text form.
        /// </summary>
        private int m_nTransType = (int)eTransType.appear;
        private int m_nTransDuration = 0;
        private int m_nTransDirection = 1;
        private bool m_bWipeTransition = false;
        private bool m_bSlideLock = false;
        private bool m_bTrackViews = true;
        private bool m_bShowMenuResultIcon = false;
        private string m_strViewGroupId = "";
        private string m_strHistoryGroup = "";
        private int m_nNavIndex = -1;
        private string m_strThumbnailId = "";
        /// <summary>
        /// Starts as an empty array so AddSlideMapLink can enumerate it without a null check. Each
        /// entry is a slide id, either starting with REF_PLAYER, REF_PARENT or REF_THIS, or
        /// relative to the parent container.
        /// </summary>
        private string[] slideMapLinkedSlides = new string[] { };
        private bool suppressSlideMapLinkGeneration;
        private List<bwSlideLayer> m_lSlideLayers;
        private List<bwSlideLayerRef> m_lImportLayers;
        private List<bwInteraction> m_lInteractions;
        private bwPresenterRef m_oPresenterRef;
        private string m_strShowAnimationId = "";

        public bwSlide()
        {
        }

        public bwSlide(Drawing.Theme.DrawingTheme drawingTheme)
            : base(drawingTheme)
        {
        }

        public bwSlide(string strId, string strTitle, int nDuration, int nWidth, int nHeight, bool bResume = false, bwBackground bgBackground = null)
            : base(strId, nDuration, nWidth, nHeight, bResume, bgBackground)
        {
            m_strTitle = strTitle;
        }

        /// <summary>
        /// Lets code written against bwSlideBase reach the owning slide; for a slide, that is
        /// itself.
        /// </summary>
        [XmlIgnore]
        [JsonIgnore]
        public override bwSlide Slide
        {
            get
            {
                return this;
            }
        }

        /// <summary>
        /// Events the base supports are accepted first. Otherwise only the listed slide events are
        /// accepted, compared by exact runtime type, so a subclass of one of them does not match.
        /// </summary>
        public override bool IsEventSupported(Events.bwEvent evt)
        {
            if (base.IsEventSupported(evt) == false)
            {
                var evtType = evt.GetType();

                return evtType == typeof(bwEvtAllOpenTimelinesComplete) ||
                    evtType == typeof(bwEvtSubmitSlide) ||
                    evtType == typeof(bwEvtNextSlide) ||
                    evtType == typeof(bwEvtFinishSlide) ||
                    evtType == typeof(bwEvtSubmitAllSlide) ||
                    evtType == typeof(bwEvtPrevSlide) ||
                    evtType == typeof(bwEvtOnBeforeSlideJump) ||
                    evtType == typeof(bwEvtBeforeSlideIn) ||
                    evtType == typeof(bwEvtCustomSlide);
            }

            return true;
        }

        /// <summary>
        /// Searches the slide's own objects through the base class first, then each layer in list
        /// order, and returns the first match. A layer is searched only when nothing before it
        /// matched.
        /// </summary>
        public override bwStageObject FindObject(string strId)
        {
            bwStageObject stageObject = base.FindObject(strId);

            if (stageObject == null)
            {
                if (this.m_lSlideLayers != null)
                {
                    foreach (bwSlideLayer layer in this.m_lSlideLayers)
                    {
                        stageObject = layer.FindObject(strId);
                        if (stageObject != null)
                        {
                            break;
                        }
                    }
                }
            }
            return stageObject;
        }

        /// <summary>
        /// Returns the slide's own timeline followed by one timeline per layer in list order, so
        /// two layers give three entries. With no layer list it returns only the slide's timeline,
        /// and an empty layer list gives the same one-entry result through Prepend.
        /// </summary>
        public List<bwLanguageTimeline> GetTimelinesForLanguage(ILanguage language)
        {
            return
                SlideLayers?.Select(slideLayer => slideLayer.GetTimelineForLanguage(language))
                    .Prepend(Timeline.ToLanguageTimeline(this, language))
                    .ToList()
                ?? new List<bwLanguageTimeline>(1) { Timeline.ToLanguageTimeline(this, language) };
        }

        public void AddSlideLayer(bwSlideLayer oSlideLayer)
        {
            if (m_lSlideLayers == null)
            {
                m_lSlideLayers = new List<bwSlideLayer>();
            }

            // Duplicates are detected with Contains, which uses the layer type's equality rather
            // than the Id match that FindSlideLayer uses. The parent is set whether or not the
            // layer is added.
            oSlideLayer.ObjectParent = this;
            if (!m_lSlideLayers.Contains(oSlideLayer))
            {
                m_lSlideLayers.Add(oSlideLayer);
            }
        }

        public void AddSharedLayerRef(string strId)
        {
            if (m_lImportLayers == null)
            {
                m_lImportLayers = new List<bwSlideLayerRef>();
            }

            // There is no duplicate check: two calls with the same id add two refs.
            m_lImportLayers.Add(new bwSlideLayerRef(strId));
        }

        public bwPresenterRef AddPresenterRef(string strId)
        {
            // Only one presenter ref is kept; each call replaces the previous one and returns the
            // new ref.
            m_oPresenterRef = new bwPresenterRef(strId);

            return m_oPresenterRef;
        }

        public bwSlideLayer FindSlideLayer(string strId)
        {
            bwSlideLayer slideLayer = null;

            if (m_lSlideLayers != null)
            {
                slideLayer = m_lSlideLayers.Find(
                    delegate (bwSlideLayer layer)
                    {
                        return (layer.Id == strId);
                    });
            }

            return slideLayer;
        }

        public void AddInteraction(bwInteraction oInteraction)
        {
            if (m_lInteractions == null)
            {
                m_lInteractions = new List<bwInteraction>();
            }

            // Appended without a duplicate check; FindInteraction later returns the first entry
            // with a matching FullId.
            m_lInteractions.Add(oInteraction);
        }

        public bwInteraction FindInteraction(string strId)
        {
            if (m_lInteractions != null)
            {
                return m_lInteractions.Find(
                    delegate (bwInteraction interaction)
                    {
                        // Matches on FullId rather than Id, so callers must pass the full
                        // identifier.
                        return (interaction.FullId == strId);
                    });
            }

            return null;
        }

        /// <summary>
        /// The explicit interface members expose ShowAnimationId and the integer transition field,
        /// casting between eTransType and int with no range check.
        /// </summary>
        string IAnimatableSlide.AnimationId { get => ShowAnimationId; set => ShowAnimationId = value; }

        eTransType IAnimatableSlide.TransitionType { get => (eTransType)TransitionType; set => TransitionType = (int)value; }

        [XmlIgnore]
        [JsonIgnore]
        public int TransitionType
        {
            get
            {
                return m_nTransType;
            }
            set
            {
                m_nTransType = value;
            }
        }

        [XmlIgnore]
        [JsonIgnore]
        public override string FriendlyName
        {
            // Falls back to Title only when the base name is null; an empty base name is returned
            // as is.
            get => base.FriendlyName ?? Title;
            set => base.FriendlyName = value;
        }

        [XmlIgnore]
        [JsonIgnore]
        public bwTextData NoteTextData { get; set; }

        [XmlAttribute("dataurl")]
        [JsonIgnore]
        public string DataUrl { get; set; }

        [XmlAttribute("iosurl")]
        [JsonIgnore]
        public string iOSUrl { get; set; }

        [XmlAttribute("html5url")]
        [JsonProperty(PropertyName = "html5url")]
        [JsonConverter(typeof(Html5UrlJsonConveter))]
        public string Html5Url { get; set; }

        [XmlAttribute("title")]
        [JsonIgnore]
        public string Title
        {
            get
            {
                return m_strTitle;
            }
            set
            {
                m_strTitle = value;
            }
        }

        private string html5Title = "";

        /// <summary>
        /// XmlIgnore overrides the XmlAttribute, so XML uses Title for the title attribute. JSON
        /// uses this property, which falls back to Title when no separate HTML5 title is set or
        /// when it is empty.
        /// </summary>
        [XmlAttribute("title")]
        [XmlIgnore]
        [JsonProperty(PropertyName = "title")]
        public string Html5Title
        {
            get
            {
                if (!string.IsNullOrEmpty(html5Title))
                {
                    return html5Title;
                }

                return Title;
            }
            set
            {
                html5Title = value;
            }
        }

        [XmlElement("titleL10nRef")]
        [JsonProperty(PropertyName = "titleL10nRef")]
        public bwLanguageTextReference TitleRef { get; set; }

        [XmlIgnore]
        [JsonProperty(PropertyName = "lmsTitle")]
        public string LmsTitle { get; set; }

        [XmlAttribute("trackviews")]
        [JsonProperty]
        public bool TrackViews
        {
            get
            {
                return m_bTrackViews;
            }
            set
            {
                m_bTrackViews = value;
            }
        }

        [XmlAttribute("showmenuresulticon")]
        [JsonProperty]
        public bool ShowMenuResultIcon
        {
            get
            {
                return m_bShowMenuResultIcon;
            }
            set
            {
                m_bShowMenuResultIcon = value;
            }
        }

        [XmlAttribute("viewgroupid")]
        [JsonProperty]
        public string ViewGroupId
        {
            get
            {
                return m_strViewGroupId;
            }
            set
            {
                m_strViewGroupId = value;
            }
        }

        [XmlAttribute("historygroupid")]
        [JsonProperty]
        public string HistoryGroupId
        {
            get
            {
                return m_strHistoryGroup;
            }
            set
            {
                m_strHistoryGroup = value;
            }
        }

        [XmlAttribute("videozoom")]
        [JsonProperty(PropertyName = "videoZoom")]
        public string VideoZoomId
        {
            get
            {
                return m_strVideoZoomId;
            }
            set
            {
                m_strVideoZoomId = value;
            }
        }

        [XmlAttribute("scrolling")]
        [JsonProperty(PropertyName = "scrolling")]
        public bool ScrollEnabled
        {
            get
            {
                return m_bScrolling;
            }
            set
            {
                m_bScrolling = value;
            }
        }

        [XmlAttribute("transition")]
        [JsonProperty(PropertyName = "transition")]
        public string TransitionString
        {
            get
            {
                // Builds the text by appending the name of each set flag in a fixed order, so fly
                // with fade gives "flyfade" whatever order the names were set in. "appear" is
                // written only when the value equals eTransType.appear exactly.
                string val = "";

                if ((m_nTransType & (int)eTransType.fly) > 0) val += "fly";
                if ((m_nTransType & (int)eTransType.fade) > 0) val += "fade";
                if ((m_nTransType & (int)eTransType.grow) > 0) val += "grow";
                if ((m_nTransType & (int)eTransType.spin) > 0) val += "spin";
                if ((m_nTransType & (int)eTransType.tween) > 0) val += "tween";
                if (m_nTransType == (int)eTransType.appear) val += "appear";

                return val;
            }
            set
            {
                string val = value;

                // Starts from 0 and sets a flag for each name found as a substring, so "fadefly"
                // and "flyfade" give the same value. A string containing none of the names leaves
                // the type at 0. The value must not be null, because Contains is called on it.
                m_nTransType = 0;
                if (val.Contains("fade")) m_nTransType |= (int)eTransType.fade;
                if (val.Contains("fly")) m_nTransType |= (int)eTransType.fly;
                if (val.Contains("grow")) m_nTransType |= (int)eTransType.grow;
                if (val.Contains("spin")) m_nTransType |= (int)eTransType.spin;
                // tween replaces the value instead of combining with it, so any string containing
                // "tween" yields tween alone; for example, "fadetween" gives just tween.
                if (val.Contains("tween")) m_nTransType = (int)eTransType.tween;
            }
        }

        public bool ShouldSerializeTransDuration()
        {
            // The same tween test gates TransDuration, TransDirection and WipeTransition, so none
            // of the three is written for a tween transition.
            return (m_nTransType & (int)eTransType.tween) == 0;
        }

        [XmlAttribute("transduration")]
        [JsonProperty]
        public int TransDuration
        {
            get
            {
                return m_nTransDuration;
            }
            set
            {
                m_nTransDuration = value;
            }
        }

        public bool ShouldSerializeTransDirection()
        {
            return (m_nTransType & (int)eTransType.tween) == 0;
        }

        [XmlAttribute("transdir")]
        [JsonProperty(PropertyName = "transDir")]
        public int TransDirection
        {
            get
            {
                return m_nTransDirection;
            }
            set
            {
                m_nTransDirection = value;
            }
        }

        public bool ShouldSerializeWipeTransition()
        {
            return (m_nTransType & (int)eTransType.tween) == 0;
        }

        [XmlAttribute("wipetrans")]
        [JsonProperty(PropertyName = "wipeTrans")]
        public bool WipeTransition
        {
            get
            {
                return m_bWipeTransition;
            }
            set
            {
                m_bWipeTransition = value;
            }
        }

        [XmlAttribute("slidelock")]
        [JsonProperty]
        public bool SlideLock
        {
            get
            {
                return m_bSlideLock;
            }
            set
            {
                m_bSlideLock = value;
            }
        }

        [XmlAttribute("navindex")]
        [JsonProperty]
        public int NavIndex
        {
            get
            {
                return m_nNavIndex;
            }
            set
            {
                m_nNavIndex = value;
            }
        }

        [XmlAttribute("thumbnailid")]
        [JsonProperty(PropertyName = "thumbnailid")]
        public string ThumbnailId
        {
            get
            {
                return m_strThumbnailId;
            }
            set
            {
                m_strThumbnailId = value;
            }
        }

        [XmlAttribute("slidenumberinscene")]
        [JsonProperty]
        public int SlideNumberInScene { get; set; }

        [XmlAttribute("includeinslidecounts")]
        [JsonProperty]
        public bool IncludeInSlideCounts { get; set; }

        [XmlElement("slidewindowbg")]
        [JsonProperty]
        public bwSlideWindowBg SlideWindowBg { get; set; }

        public bool ShouldSerializePresenterRef()
        {
            // PresenterRef, SlideLayers and ImportLayers are skipped for
            // ConformanceLevel.Fragment, while Interactions are skipped for
            // ConformanceLevel.Document, so each level writes a different subset.
            return (ConformanceLevel != ConformanceLevel.Fragment);
        }

        [XmlElement("presenterref")]
        [JsonProperty]
        public bwPresenterRef PresenterRef
        {
            get
            {
                return m_oPresenterRef;
            }
            set
            {
                m_oPresenterRef = value;
            }
        }

        public bool ShouldSerializeLanguages()
        {
            return Languages != null && Languages.Count > 0;
        }

        /// <summary>
        /// The slide's own string table, one entry a language: the strings that references with
        /// this slide's id as their table id point at.
        /// </summary>
        [XmlArray("languages"), XmlArrayItem(typeof(bwLanguageContent), ElementName = bwLanguageContent.XML_NODE_NAME)]
        [JsonProperty(PropertyName = "languages")]
        public List<bwLanguageContent> Languages { get; set; }

        public void AddLanguageString(ILanguage language, bwLanguageString languageString)
        {
            // A null language is stored under an empty name.
            var name = language?.Name ?? string.Empty;
            // Locking on the slide serializes concurrent calls, so two threads adding strings for
            // the same new language cannot create two content entries for it.
            lock (this)
            {
                if (Languages == null)
                {
                    Languages = new List<bwLanguageContent>();
                }

                // Language names match case-insensitively, so "EN" and "en" share one entry, and
                // the string goes to the first matching entry.
                var content = Languages.FirstOrDefault(item => string.Equals(item.Language, name, StringComparison.OrdinalIgnoreCase));
                if (content == null)
                {
                    content = new bwLanguageContent { Language = name };
                    Languages.Add(content);
                }

                content.Strings.Add(languageString);
            }
        }

        public bool ShouldSerializeInteractions()
        {
            return ((this.m_lInteractions != null) && (this.m_lInteractions.Count > 0)) && (this.ConformanceLevel != ConformanceLevel.Document);
        }
        [XmlArray("interactions"), XmlArrayItem(typeof(bwInteraction), ElementName = "interaction")]
        [JsonProperty]
        public List<bwInteraction> Interactions
        {
            get
            {
                return this.m_lInteractions;
            }
            set
            {
                this.m_lInteractions = value;
            }
        }

        public bool ShouldSerializeSlideLayers()
        {
            var shouldSerialize = SlideLayers;

            return ((shouldSerialize is not null) && (shouldSerialize.Count > 0)) && (ConformanceLevel != ConformanceLevel.Fragment);
        }

        [XmlArray("slidelayers")]
        [XmlArrayItem(typeof(bwSlideLayer), ElementName = "slidelayer")]
        [JsonProperty(PropertyName = SlideLayersJsonPropeertyName)]
        public List<bwSlideLayer> SlideLayers
        {
            get
            {
                return m_lSlideLayers;
            }
            set
            {
                m_lSlideLayers = value;
            }
        }

        public bool ShouldSerializeImportLayers()
        {
            return ((this.m_lImportLayers != null) && (this.m_lImportLayers.Count > 0)) && (this.ConformanceLevel != ConformanceLevel.Fragment);
        }
        [XmlArray("importlayers"), XmlArrayItem(typeof(bwSlideLayerRef), ElementName = "layerref")]
        [JsonProperty]
        public List<bwSlideLayerRef> ImportLayers
        {
            get
            {
                return this.m_lImportLayers;
            }
            set
            {
                this.m_lImportLayers = value;
            }
        }

        public bool ShouldSerializeSlideMapLinkedSlides()
        {
            // Neither slide map helper property is ever written to XML or JSON; they only steer
            // slide map generation in memory.
            return false;
        }

        public string[] SlideMapLinkedSlides
        {
            get => slideMapLinkedSlides;
            set => slideMapLinkedSlides = value;
        }

        public bool ShouldSerializeSuppressSlideMapLinkGeneration()
        {
            return false;
        }

        public bool SuppressSlideMapLinkGeneration
        {
            get => suppressSlideMapLinkGeneration;
            set => suppressSlideMapLinkGeneration = value;
        }

        [XmlAttribute("showanimationid")]
        [JsonProperty]
        public string ShowAnimationId
        {
            get => m_strShowAnimationId;
            set => m_strShowAnimationId = value;
        }

        public void AddSlideMapRef(bwSlideMap slideMap, eSlideMapRefType refType, string id)
        {
            // The parent path and this Id are joined with a dot: id "scene1" and Id "slide3" give
            // "scene1.slide3", while a null or empty id gives just "slide3".
            if (!string.IsNullOrEmpty(id))
            {
                id = id + "." + Id;
            }
            else
            {
                id = Id;
            }
            // The ref is added to the map first. Links are then added unless suppressed, and
            // assets are always added, both onto the same ref.
            var slideRef = new bwSlideMapRef(id, refType);
            slideMap.AddSlideMapRef(slideRef);
            if (!SuppressSlideMapLinkGeneration)
            {
                AddSlideMapLink(slideRef, id);
            }
            AddSlideMapAsset(slideRef);
        }

        public override void AddSlideMapLink(bwSlideMapRef slideRef, string absolutePath)
        {
            foreach (var slideLink in SlideMapLinkedSlides)
            {
                // Entries starting with a REF prefix are kept as written. Any other entry is
                // treated as relative and prefixed with the parent's AbsoluteId, so parent
                // "p.scene1" and entry "slide4" give "p.scene1.slide4". ObjectParent must
                // therefore be set whenever such an entry exists.
                if (slideLink.StartsWith(REF_PLAYER, StringComparison.Ordinal) ||
                    slideLink.StartsWith(REF_PARENT, StringComparison.Ordinal) ||
                    slideLink.StartsWith(REF_THIS, StringComparison.Ordinal))
                {
                    slideRef.AddSlideLink(new bwSlideMapLink(slideLink, eSlideMapLinkType.slide, null));
                }
                else
                {
                    slideRef.AddSlideLink(new bwSlideMapLink(ObjectParent.AbsoluteId + "." + slideLink, eSlideMapLinkType.slide, null));
                }
            }

            // Base links follow the linked-slide entries, then each layer adds its links under the
            // path absolutePath plus "." plus the layer Id.
            base.AddSlideMapLink(slideRef, absolutePath);

            if (SlideLayers != null)
            {
                foreach (bwSlideLayer slideLayer in SlideLayers)
                {
                    string layerPath = absolutePath + "." + slideLayer.Id;
                    slideLayer.AddSlideMapLink(slideRef, layerPath);
                }
            }
        }

        public override void AddSlideMapAsset(bwSlideMapRef slideRef)
        {
            // Assets from the slide's own content come first, then each layer's in list order,
            // then the presenter's if a presenter ref is set.
            base.AddSlideMapAsset(slideRef);

            if (SlideLayers != null)
            {
                foreach (bwSlideLayer layer in SlideLayers)
                {
                    layer.AddSlideMapAsset(slideRef);
                }
            }

            m_oPresenterRef?.AddSlideMapAsset(slideRef);
        }

        /// <summary>
        /// Write-only converter for Html5Url: ReadJson throws NotSupportedException, so only output
        /// can go through it.
        /// </summary>
        private class Html5UrlJsonConveter : JsonConverter
        {
            private const string DefaultHtml5UrlRoot = "mobile/slides";
            private const string DefaultHtml5Extension = ".json";
            private const string CleanHtml5UrlRoot = "html5/data/js";
            private const string CleanHtml5Extension = ".js";

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                // A null value returns without writing anything.
                if (value == null)
                {
                    return;
                }

                var html5Url = value.ToString();

                var cleanedUpHtml5Url = CleanupHtml5Url(html5Url);

                serializer.Serialize(writer, cleanedUpHtml5Url);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                throw new NotSupportedException();
            }

            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(string);
            }

            /// <summary>
            /// Replaces the default root and the default extension, each checked independently and
            /// case-insensitively against the original text. "mobile/slides/s1.json" becomes
            /// "html5/data/js/s1.js", while a path matching only one of the two changes only that
            /// part. Null or empty input is returned unchanged.
            /// </summary>
            private static string CleanupHtml5Url(string currentHtml5Url)
            {
                if (string.IsNullOrEmpty(currentHtml5Url))
                {
                    return currentHtml5Url;
                }

                var cleanHtml5Url = currentHtml5Url;

                if (currentHtml5Url.StartsWith(DefaultHtml5UrlRoot, StringComparison.OrdinalIgnoreCase))
                {
                    cleanHtml5Url = CleanHtml5UrlRoot + cleanHtml5Url.Substring(DefaultHtml5UrlRoot.Length);
                }

                if (currentHtml5Url.EndsWith(DefaultHtml5Extension, StringComparison.OrdinalIgnoreCase))
                {
                    cleanHtml5Url = cleanHtml5Url.Substring(0, cleanHtml5Url.Length - DefaultHtml5Extension.Length) + CleanHtml5Extension;
                }

                return cleanHtml5Url;
            }
        }
    }
}
