using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Zaldaren.Enums;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Frame
{
    [Serializable()]
    public sealed class bwColorGroup : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>
        /// The XML node name
        /// </summary>
        public const string XML_NODE_NAME = "color_group";

        #region Constructors

        public bwColorGroup()
        {
        }
        public bwColorGroup(string strName)
        {
            // A null name is stored as given, overriding the empty-string default.
            this.m_strName = strName;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Appends a color to the end of this color group
        /// </summary>
        /// <param name="oColor">The color to add</param>
        public void AddColor(bwColor oColor)
        {
            // Created on first add; until then Colors returns null, and XmlSerializer omits null
            // arrays.
            if (this.m_lColors == null)
                this.m_lColors = new List<bwColor>();
            this.m_lColors.Add(oColor);
        }

        #endregion

        #region Private fields


        private List<bwColor> m_lColors;
        private string m_strName = "";

        #endregion

        #region Public properties

        /// <summary>
        /// Specifies the name of this color group as an xml attribute
        /// </summary>
        [XmlAttribute("name")]
        public string Name
        {
            get { return this.m_strName; }
            set { this.m_strName = value; }
        }

        /// <summary>
        /// A list of colors contained within this color group
        /// </summary>
        [XmlArray("group_colors"), XmlArrayItem(typeof(bwColor), ElementName = "color"), JsonPropertyAttribute(PropertyName = "group_colors")]
        public List<bwColor> Colors
        {
            get { return this.m_lColors; }
            set { this.m_lColors = value; }
        }

        #endregion
    }

    [Serializable()]
    [DataContract]
    [XmlRoot(XML_NODE_NAME)]
    public sealed class bwColorScheme : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>
        /// The XML node name
        /// </summary>
        public const string XML_NODE_NAME = "colorscheme";

        #region Constructors

        public bwColorScheme()
        {
        }
        public bwColorScheme(string strName)
        {
            this.m_strName = strName;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds a <see cref="bwColorGroup">color group</see> to this color scheme.
        /// </summary>
        /// <param name="oColorGroup">The color group to add</param>
        public void AddColorGroup(bwColorGroup oColorGroup)
        {
            // Created lazily, so ColorGroups is null until the first group is added.
            if (this.m_lColorGroups == null)
                this.m_lColorGroups = new List<bwColorGroup>();
            this.m_lColorGroups.Add(oColorGroup);
        }

        #endregion

        #region Private fields


        private List<bwColorGroup> m_lColorGroups;
        private string m_strName="";

        #endregion

        #region Public properties

        /// <summary>
        /// Returns the internal name of this color scheme.
        /// </summary>
        [XmlAttribute("name")][JsonPropertyAttribute]
        public string Name
        {
            get { return this.m_strName; }
            set { this.m_strName = value; }
        }

        /// <summary>
        /// Gets or sets the list of <see cref="bwColorGroup">color groups</see> defined within this color scheme.
        /// </summary>
        [XmlElement(typeof(bwColorGroup), ElementName = bwColorGroup.XML_NODE_NAME), JsonPropertyAttribute]
        public List<bwColorGroup> ColorGroups
        {
            get { return this.m_lColorGroups; }
            set { this.m_lColorGroups = value; }
        }

        #endregion
    }

    [Serializable()]
    public sealed class bwControl : bwInfiniteLifetimeMarshalByRefObject, IFrameControlContainer
    {
        /// <summary>
        /// The XML node name
        /// </summary>
        public const string XML_NODE_NAME = "control";

        #region Constructors

        public bwControl()
        {
        }
        public bwControl(string strName, bool bEnabled)
        {
            this.m_bEnabled = bEnabled;
            // Controls are enabled by default; this constructor overrides that with the value
            // passed in.
            this.m_strName = strName;
        }

        #endregion

        #region Public methods

        public bwControl AddControl(string strName, bool bEnabled)
        {
            bwControl oControl = new bwControl(strName, bEnabled);

            // Returns the created control so callers can add children to it.
            return this.AddControl(oControl);
        }
        public bwControl AddControl(bwControl oControl)
        {
            // Child controls nest recursively. The list stays null until the first add, which
            // keeps the controls element out of the XML.
            if (this.m_lControls == null)
                this.m_lControls = new List<bwControl>();

            this.m_lControls.Add(oControl);

            return oControl;
        }

        #endregion

        #region Private fields


        private List<bwControl> m_lControls;
        private bool m_bEnabled = true;
        private string m_strName="";

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the internal name of this control
        /// </summary>
        [XmlAttribute("name")]
        public string Name
        {
            get { return this.m_strName; }
            set { this.m_strName = value; }
        }

        /// <summary>
        /// Gets or sets whether or not this control is enabled within the player
        /// </summary>
        [XmlAttribute("enabled")]
        public bool Enabled
        {
            get { return this.m_bEnabled; }
            set { this.m_bEnabled = value; }
        }

        /// <summary>
        /// Gets or sets the list of <see cref="bwControl">controls</see> that are annotated beneath this control
        /// </summary>
        [XmlArray("controls"), XmlArrayItem(typeof(bwControl), ElementName = "control")]
        public List<bwControl> Controls
        {
            get { return this.m_lControls; }
            set { this.m_lControls = value; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// XmlSerializer calls this by naming convention, so the controls element is omitted when
        /// the list is null or empty. Renaming the method or the Controls property breaks that
        /// pairing.
        /// </summary>
        public bool ShouldSerializeControls()
        {
            return m_lControls != null && m_lControls.Count > 0;
        }

        #endregion
    }

    [Serializable()]
    [JsonConverter(typeof(bwControlLayoutJsonConverter))]
    public class bwControlLayout : bwInfiniteLifetimeMarshalByRefObject, IFrameControlContainer, IKeyedCollectionItem
    {
        /// <summary>
        /// The XML node name
        /// </summary>
        public const string XML_NODE_NAME = "control_layout";

        #region Constructors

        public bwControlLayout()
        {
        }
        public bwControlLayout(string strName)
        {
            this.m_strName = strName;
        }

        #endregion

        #region Public methods

        public bwControl AddControl(string strName, bool bEnabled)
        {
            bwControl oControl = new bwControl(strName, bEnabled);

            return this.AddControl(oControl);
        }
        public bwControl AddControl(bwControl oControl)
        {
            // Created lazily; the Controls elements are written directly under control_layout,
            // without a wrapper element.
            if (this.m_lControls == null)
                this.m_lControls = new List<bwControl>();

            this.m_lControls.Add(oControl);

            return oControl;
        }

        #endregion

        #region Private fields


        private List<bwControl> m_lControls;
        private string m_strName="";

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the list of <see cref="bwControl">controls</see> that are annotated beneath this control layout
        /// </summary>
        [XmlElement(typeof(bwControl), ElementName = bwControl.XML_NODE_NAME)]
        public List<bwControl> Controls
        {
            get { return this.m_lControls; }
            set { this.m_lControls = value; }
        }

        /// <summary>
        /// Returns the internal name of this control layout.
        /// </summary>
        [XmlAttribute("name")]
        public string Name
        {
            get { return this.m_strName; }
            set { this.m_strName = value; }
        }

        /// <summary>
        /// Layouts are keyed by Name for keyed-collection JSON output, so control layouts within
        /// one frame need distinct names.
        /// </summary>
        string IKeyedCollectionItem.Key
        {
            get { return Name; }
        }

        #endregion
    }

    [Serializable()]
    [JsonConverter(typeof(bwControlOptionsJsonConverter))]
    public sealed class bwControlOptions : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>
        /// The XML node name for this object
        /// </summary>
        public const string XML_NODE_NAME = "control_options";

        #region Constructors

        public bwControlOptions()
        {
            // Created eagerly because bwFrame.AddOptionGroup appends to this list without checking
            // for null.
            this.m_lOptionGroups = new List<bwOptionGroup>();
            
        }

        #endregion

        #region Private fields

        private List<bwOptionGroup> m_lOptionGroups;

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the list of <see cref="bwOptionGroup">option groups</see> that are defined in this control options
        /// </summary>
        [XmlArray("optiongroups"), XmlArrayItem(typeof(bwOptionGroup), ElementName = "optiongroup")]
        public List<bwOptionGroup> OptionGroups
        {
            get { return this.m_lOptionGroups; }
            set { this.m_lOptionGroups = value; }
        }

        #endregion
    }

    /// <summary>
    /// Represents a translatable string used within the player UI.
    /// </summary>
    [Serializable()]
    public sealed class bwControlString : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>
        /// The XML node name for this object
        /// </summary>
        public const string XML_NODE_NAME = "string";

        [XmlAttribute("id"), JsonPropertyAttribute(PropertyName = "id")]
        public string Id { get; set; } = string.Empty;

        [XmlAttribute("value"), JsonPropertyAttribute(PropertyName = "value")]
        public string Value { get; set; } = string.Empty;

        public bwControlString() { }

        public bwControlString(string id, string value)
        {
            Id = id;
            Value = value;
        }
    }

    [Serializable()]
    [JsonConverter(typeof(NestedItemJsonConverter))]
    public sealed class bwControlStrings : bwInfiniteLifetimeMarshalByRefObject, INestedItemParent
    {
        /// <summary>
        /// The XML node name for this object
        /// </summary>
        public const string XML_NODE_NAME = "controlStrings";

        [XmlArray("strings"), XmlArrayItem(typeof(bwControlString), ElementName = "string"), JsonSuppressKindField]
        public List<bwControlString> Strings { get; set; } = new List<bwControlString>();

        public bwControlStrings() { }

        /// <summary>
        /// These members expose Strings to NestedItemJsonConverter, which uses them to write the
        /// list under that property name. Keep the name and the list in step.
        /// </summary>
        [XmlIgnore] object INestedItemParent.NestedItem => Strings;
        [XmlIgnore] string INestedItemParent.NestedItemPropertyName => nameof(Strings);

        public const string TitleId = "title";
        public const string LogoAltTextId = "logoAltText";
    }

    /// <summary>
    /// A font used within the frame.
    /// </summary>
    [Serializable()]
    public sealed class bwFont : bwInfiniteLifetimeMarshalByRefObject
    {
        #region View-Reserved Properties

        /// <summary>The original font name provided to font configuration.</summary>
        [XmlAttribute("name")]
        [JsonIgnore]
        public string Name { get; set; }

        /// <summary>The font name annotated with the platform prefix, if any.</summary>
        [XmlAttribute("name")]
        [XmlIgnore]
        [JsonProperty(PropertyName = "name")]
        public string Html5Name
        {
            // The getter never returns the stored html5Name; it always derives the value from
            // Name, so a value assigned through this setter is not what JSON output writes.
            get => Html5FontHelper.AnnotateHtml5FontName(Name);
            set => html5Name = value;
        }

        #endregion View-Reserved Properties

        /// <summary>The individual files for bold-italic styles of the font.</summary>
        [XmlArray("files"), XmlArrayItem("file")]
        public List<bwFontFile> Files { get; set; }

        private string html5Name = "";
    }

    /// <summary>
    /// A single file of a font for one bold / italic combination.
    /// </summary>
    [Serializable()]
    public sealed class bwFontFile : bwInfiniteLifetimeMarshalByRefObject
    {
        [XmlAttribute("bold")]
        public bool Bold { get; set; }

        [XmlAttribute("italic")]
        public bool Italic { get; set; }

        [XmlAttribute("fileData")]
        [XmlIgnore]
        public string FileData { get; set; }
    }

    /// <summary>
    /// Represents the manifest of an HTML5 document.
    /// </summary>
    [Serializable()]
    public sealed class bwFrame : bwInfiniteLifetimeMarshalByRefObject, IFrame
    {
        /// <summary>
        /// Default layout
        /// </summary>
        private string defaultLayout = "";

        /// <summary>
        /// Collection of <see cref="bwLayout">layout</see> objects that are defined for this instance.
        /// </summary>
        private List<bwLayout> layouts;

        /// <summary>
        /// Collection of <see cref="bwPresenter">presenter</see> objects that are defined for this instance.
        /// </summary>
        private List<bwPresenter> presenters;

        /// <summary>
        /// Collection of <see cref="bwControlLayout">control layout</see> objects that are defined for this instance.
        /// </summary>
        private List<bwControlLayout> controlLayouts;

        /// <summary>
        /// Collection of <see cref="bwColorScheme">color scheme</see> objects that are defined for this instance.
        /// </summary>
        private List<bwColorScheme> colorSchemes;

        /// <summary>
        /// Collection of <see cref="bwStringTable">string tables</see> objects that are defined for this instance.
        /// </summary>
        private List<bwStringTable> stringTables;

        /// <summary>
        /// Collection of sounds that are defined for this instance.
        /// </summary>
        private bwSounds sounds;

        /// <summary>
        /// Collection of <see cref="bwNavData">nav data</see> objects that are defined for this instance.
        /// </summary>
        private bwNavData navData;

        /// <summary>
        /// Collection of <see cref="bwResourceData">resource data</see> objects that are defined for this instance.
        /// </summary>
        private bwResourceData resourceData;

        /// <summary>
        /// Collection of <see cref="bwTranscriptData">note data</see> objects that are defined for this instance.
        /// </summary>
        private bwTranscriptData transcriptData;

        /// <summary>
        /// Collection of <see cref="bwGlossaryData">glossary data</see> objects that are defined for this instance.
        /// </summary>
        private bwGlossaryData glossaryData;

        /// <summary>
        /// The collection of control options objects that are defined for this instance.
        /// </summary>
        private bwControlOptions controlOptions;

        /// <summary>
        /// Indicates whether or not the custom webfonts should be used instead of the standard font families.
        /// </summary>
        private bool useDeviceFonts = false;

        /// <summary>
        /// Indicates whether or not the player is able to skip forward to slides that have not been visited yet.
        /// </summary>
        private bool enableSkipNavigation = false;

        /// <summary>
        /// Signals whether or not the player should render in chromeless mode.
        /// </summary>
        private bool chromeless = false;

        /// <summary>
        /// Signals whether or not the player should upscale additional resolutions beyond the imported size of the project.
        /// </summary>
        private bool preventUpscale = false;

        /// <summary>
        /// The direction that text is orientated left to right (e.g English) or right to left (e.g. Arabic)
        /// </summary>
        private eTextDirection textDirection = eTextDirection.ltr;
        /// <summary>
        /// Gets the rendering engine to use for rendering HTML content
        /// </summary>
        private RenderingEngineType renderingEngineType = RenderingEngineType.DomOnly;

        /// <summary>
        /// Signals whether or not the player should use keyboard shortcuts.
        /// </summary>
        private bool enableKeyboardShortcuts = true;

        /// <summary>
        /// The output type
        /// </summary>
        private eProductCode outputType = eProductCode.Undefined;

        /// <summary>
        /// Gets or sets a value indicating if the player should force font scaling
        /// </summary>
        private int fontScale = 100;

        /// <summary>
        /// Gets or sets a value indicating the player type
        /// </summary>
        private string playerType = string.Empty;

        /// <summary>
        /// Gets or sets a value indicating the theme color
        /// </summary>
        private string themeAccentColor = string.Empty;

        #region Constructors

        /// <summary>
        /// Sounds, transcript, glossary, resource data and control options are created up front so
        /// their XML elements and the Add helpers work from the start. Nav data, orientations,
        /// localization, fonts and the list collections stay null until set or first added to.
        /// </summary>
        public bwFrame()
        {
            this.sounds = new bwSounds();
            this.transcriptData = new bwTranscriptData();
            this.glossaryData = new bwGlossaryData();
            this.resourceData = new bwResourceData();
            this.controlOptions = new bwControlOptions();
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Adds a layout to the collection.
        /// </summary>
        /// <param name="oLayout">The layout to add.</param>
        public void AddLayout(bwLayout oLayout)
        {
            // The layout list is created lazily, so Layouts stays null, not empty, until the first
            // layout is added.
            if (null == this.layouts)
                this.layouts = new List<bwLayout>();

            this.layouts.Add(oLayout);
        }

        /// <summary>
        /// Creates a <see cref="bwLayout">layout</see>. Adds it to the collection. Returns the created layout.
        /// </summary>
        /// <param name="strName">The name of the layout</param>
        /// <param name="strControlLayout">The name of the control layout</param>
        /// <param name="strColorScheme">The name of the color scheme</param>
        /// <param name="strStringTable">The name of the string table</param>
        /// <param name="strFontName">The name of the font to use.</param>
        /// <returns>The created layout.</returns>
        public bwLayout AddLayout(string strName, string strControlLayout, string strColorScheme, string strStringTable, string strFontName)
        {
            // Layouts built through this overload always pass false for the last constructor
            // argument.
            var layout = new bwLayout(strName, strControlLayout, strColorScheme, strStringTable, strFontName, false);
            AddLayout(layout);
            return layout;
        }

        public void AddPresenter(bwPresenter presenter)
        {
            if (this.presenters == null)
                this.presenters = new List<bwPresenter>();
            this.presenters.Add(presenter);
        }

        /// <summary>
        /// Adds a control layout to the collection.
        /// </summary>
        /// <param name="oLayout">The layout in question</param>
        public void AddControlLayout(bwControlLayout oLayout)
        {
            if (null == this.controlLayouts)
                this.controlLayouts = new List<bwControlLayout>();

            this.controlLayouts.Add(oLayout);
        }

        /// <summary>
        /// Adds a colorscheme to the colorscheme collection.
        /// </summary>
        /// <param name="oColorScheme">The colorscheme to add</param>
        public void AddColorScheme(bwColorScheme oColorScheme)
        {
            if (this.colorSchemes == null)
                this.colorSchemes = new List<bwColorScheme>();

            this.colorSchemes.Add(oColorScheme);
        }

        /// <summary>
        /// Adds a string table to the collection.
        /// </summary>
        /// <param name="oStringTable">The string table to add</param>
        public void AddStringTable(bwStringTable oStringTable)
        {
            if (this.stringTables == null)
                this.stringTables = new List<bwStringTable>();

            this.stringTables.Add(oStringTable);
        }

        /// <summary>
        /// Adds a sound with the given url and ID.
        /// </summary>
        /// <param name="strId">The sound ID to add.</param>
        /// <param name="strUrl">The sound URL to add.</param>
        public void AddSound(string strId, string strUrl)
        {
            // sounds is created in the constructor and is not re-created here, so this throws if
            // Sounds was set to null.
            this.sounds.AddSound(strId, strUrl);
        }

        /// <summary>
        /// Adds a glossary term object.
        /// </summary>
        /// <param name="strTitle">The title of the term.</param>
        /// <param name="strText">The definition of the term.</param>
        /// <param name="translationId"></param>
        public void AddGlossaryTerm(string strTitle, string strText, string translationId)
        {
            // Restores glossary data if it was cleared through the setter before a term is added.
            if (this.glossaryData == null)
                this.glossaryData = new bwGlossaryData();

            this.glossaryData.AddTerm(strTitle, strText, translationId);
        }
        /// <summary>
        /// Adds an object of type bwOptionGroup to the collection and returns it
        /// </summary>
        /// <returns>The added bwOptionGroup object</returns>
        public bwOptionGroup AddOptionGroup(bwOptionGroup oOptionGroup)
        {
            // The OptionGroups list is created by the bwControlOptions constructor, but it can be
            // replaced by the ControlOptions or OptionGroups setters. If either is set to null,
            // this call throws. The argument is returned to allow chaining.
            this.controlOptions.OptionGroups.Add(oOptionGroup);
            return oOptionGroup;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the name of the default layout
        /// </summary>
        [XmlAttribute("default_layout"), JsonPropertyAttribute(PropertyName = "default_layout")]
        public string DefaultLayout
        {
            get { return this.defaultLayout; }
            set { this.defaultLayout = value; }
        }

        /// <summary>
        /// Gets or sets the expected text directionality per CSS "direction" property.
        /// </summary>
        [XmlAttribute("textdirection"), JsonPropertyAttribute(PropertyName = "textdirection")]
        public eTextDirection TextDirection
        {
            get { return this.textDirection; }
            set { this.textDirection = value; }
        }

        /// <summary>
        /// Gets or sets the method of text rendering to use.
        /// </summary>
        [XmlAttribute("textengine"), JsonPropertyAttribute]
        public RenderingEngineType RenderingEngineType
        {
            get { return this.renderingEngineType; }
            set { this.renderingEngineType = value; }
        }

        /// <summary>
        /// Indicates whether or not the custom webfonts should be used instead of the standard font families.
        /// </summary>
        [XmlAttribute("device"), JsonPropertyAttribute(PropertyName = "device")]
        public bool UseDeviceFonts
        {
            get { return this.useDeviceFonts; }
            set { this.useDeviceFonts = value; }
        }
        
        /// <summary>
        /// Gets or sets a value indicating if the player should force a font scale
        /// </summary>
        [XmlAttribute("fontscale"), JsonPropertyAttribute(PropertyName = "fontscale")]
        public int FontScale
        {
            get { return this.fontScale; }
            set { this.fontScale = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating if the player should force a caption font scale
        /// </summary>
        [XmlAttribute("captionFontScale"), JsonPropertyAttribute(PropertyName = "captionFontScale")]
        public int CaptionFontScale { get; set; }

        /// <summary>
        /// Indicates whether or not keyboard shortcuts for navigation are active.
        /// </summary>
        [XmlAttribute("kbshortcuts"), JsonPropertyAttribute(PropertyName = "kbshortcuts")]
        public bool EnableKeyboardShortcuts
        {
            get { return this.enableKeyboardShortcuts; }
            set { this.enableKeyboardShortcuts = value; }
        }

        /// <summary>
        /// Indicates whether or not the player is able to skip forward to slides that have not been visited yet.
        /// </summary>
        [XmlAttribute("skip_nav_enabled"), JsonPropertyAttribute(PropertyName = "skip_nav_enabled")]
        public bool EnableSkipNavigation
        {
            get { return this.enableSkipNavigation; }
            set { this.enableSkipNavigation = value; }
        }

        /// <summary>
        /// Signals whether or not the player should render in chromeless mode.
        /// </summary>
        [XmlAttribute("chromeless")]
        public bool Chromeless
        {
            get { return this.chromeless; }
            set { this.chromeless = value; }
        }

        /// <summary>
        /// Signals whether or not the player should upscale additional resolutions beyond native rendering.
        /// </summary>
        [XmlAttribute("preventUpscale"), JsonPropertyAttribute(PropertyName = "preventUpscale")]
        public bool PreventUpscale
        {
            get { return this.preventUpscale; }
            set { this.preventUpscale = value; }
        }


        /// <summary>
        /// Gets or sets the output type.
        /// </summary>
        [XmlAttribute("outputtype"), JsonPropertyAttribute(PropertyName = "outputtype")]
        public eProductCode OutputType
        {
            get { return this.outputType; }
            set { this.outputType = value; }
        }        
        
        /// <summary>
        /// Gets or sets the player type.
        /// </summary>
        [XmlAttribute("theme"), JsonPropertyAttribute(PropertyName = "theme")]
        public string PlayerType
        {
            get { return this.playerType; }
            set { this.playerType = value; }
        }
        
        /// <summary>
        /// Gets or sets the theme accent color.
        /// </summary>
        [XmlAttribute("themeAccentColor"), JsonPropertyAttribute(PropertyName = "themeAccentColor")]
        public string ThemeAccentColor
        {
            get { return this.themeAccentColor; }
            set { this.themeAccentColor = value; }
        }
        
        /// <summary>
        /// Gets or sets the localization data
        /// </summary>
        [XmlElement("localization")]
        public bwLocalizationData Localization { get; set; }

        /// <summary>
        /// Gets the collection of layouts that are defined for this instance.
        /// </summary>
        [XmlArray("layouts"), XmlArrayItem(typeof(bwLayout), ElementName = "layout"),  JsonConverter(typeof(KeyedCollectionJsonConverter<bwLayout>))]
        public List<bwLayout> Layouts
        {
            get { return this.layouts; }
            set { this.layouts = value; }
        }

        /// <summary>
        /// Gets the orientations for this instance
        /// </summary>
        [XmlElement("orientations")]
        [XmlIgnore]
        public bwOrientations Orientations { get; set; }

        /// <summary>
        /// Gets or sets the collection of control options that are defined for this instance.
        /// </summary>
        [XmlElement("control_options")]
        public bwControlOptions ControlOptions
        {
            get { return this.controlOptions; }
            set { this.controlOptions = value; }
        }

        /// <summary>
        /// Gets the control layout collection that is defined for this instance.
        /// </summary>
        [XmlArray("control_layouts"), XmlArrayItem(typeof(bwControlLayout), ElementName = bwControlLayout.XML_NODE_NAME), JsonPropertyAttribute(PropertyName = "controlLayouts"), JsonConverter(typeof(KeyedCollectionJsonConverter<bwControlLayout>)), JsonSuppressKindField]
        public List<bwControlLayout> Controls
        {
            get { return this.controlLayouts; }
            set { this.controlLayouts = value; }
        }

        /// <summary>
        /// Gets the <see cref="bwColorScheme">colorscheme</see> collection that are defined for this instance.
        /// </summary>
        [XmlArray("colorschemes"), XmlArrayItem(typeof(bwColorScheme), ElementName = "colorscheme"), JsonIgnore]
		public List<bwColorScheme> ColorSchemes
        {
            get { return this.colorSchemes; }
            set { this.colorSchemes = value; }
        }

        /// <summary>
        /// Gets the <see cref="bwStringTable">string table</see> collection that are defined for this instance.
        /// </summary>
        [XmlArray("string_tables"), XmlArrayItem(typeof(bwStringTable), ElementName = "string_table"), JsonConverter(typeof(bwFrameStringTablesJsonConverter)), JsonSuppressKindField]
        public List<bwStringTable> StringTables
        {
            get { return this.stringTables; }
            set { this.stringTables = value; }
        }

        [XmlArray("fonts"), XmlArrayItem("font")]
        public List<bwFont> Fonts { get; set; }

        /// <summary>
        /// Gets the sounds for this frame.
        /// </summary>
        [XmlElement("sounds")]
        public bwSounds Sounds
        {
            get { return this.sounds; }
            set { this.sounds = value; }
        }

        /// <summary>
        /// Gets the nav data for this frame.
        /// </summary>
        [XmlElement("nav_data")]
        public bwNavData NavData
        {
            get { return this.navData; }
            set { this.navData = value; }
        }

        /// <summary>
        /// Gets the resource data for this frame.
        /// </summary>
        [XmlElement("resource_data")]
        public bwResourceData ResourceData
        {
            get { return this.resourceData; }
            set { this.resourceData = value; }
        }

        /// <summary>
        /// Gets the note data for this frame.
        /// </summary>
        [XmlElement("transcript_data")]
        [JsonIgnore]
        public bwTranscriptData TranscriptData
        {
            get { return this.transcriptData; }
            set { this.transcriptData = value; }
        }

        /// <summary>
        /// Emits notesData only when at least one slide transcript exists; otherwise the property
        /// is null. TranscriptData is dereferenced without a null check, so setting TranscriptData
        /// to null makes this getter throw during JSON serialization.
        /// </summary>
        [JsonProperty(PropertyName = "notesData"), JsonConverter(typeof(NestedItemJsonConverter)), XmlIgnore]
        public bwTranscriptData JsonTranscriptData => TranscriptData.SlideTranscripts?.Any() == true ? TranscriptData : null;

        /// <summary>
        /// Gets the glossary data for this frame.
        /// </summary>
        [XmlElement("glossary_data")]
        [JsonIgnore]
        public bwGlossaryData GlossaryData
        {
            get { return this.glossaryData; }
            set { this.glossaryData = value; }
        }

        /// <summary>
        /// Emits glossaryData only when the glossary holds at least one term. A null GlossaryData,
        /// null Terms or an empty list all yield null.
        /// </summary>
        [JsonProperty(PropertyName = "glossaryData"), XmlIgnore]
        public bwGlossaryData JsonGlossaryData => GlossaryData?.Terms?.Any() == true ? GlossaryData : null;

        /// <summary>
        /// Gets a list of <see cref="bwPresenter">presenters</see> that are available within this frame.
        /// </summary>
        /// <value><see cref="bwPresenter"/>List</value>
        [XmlArray("presenters"), XmlArrayItem(typeof(bwPresenter), ElementName = "presenter")]
        public List<bwPresenter> Presenters
        {
            get
            {
                return this.presenters;
            }
            set
            {
                presenters = value;
            }
        }

        #endregion
    }

    [Serializable()]
    public sealed class bwFrameLink : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>
        /// The XML node name for this object
        /// </summary>
        public const string XML_NODE_NAME = "link";

        #region Constructors

        public bwFrameLink()
        {
        }
        public bwFrameLink(string strId, string strTitle)
        {
            // The id is the layout id the link targets; both fields default to empty strings.
            this.m_strId = strId;
            this.m_strTitle = strTitle;
        }

        #endregion

        #region Private data

        private string m_strTitle = "";
        private string m_strId = "";

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the layout id which this link should point to
        /// </summary>
        [XmlAttribute("id")]
        public string Id
        {
            get { return this.m_strId; }
            set { this.m_strId = value; }
        }

        /// <summary>
        /// Gets or sets the title of the link
        /// </summary>
        [XmlAttribute("title")]
        public string Title
        {
            get { return this.m_strTitle; }
            set { this.m_strTitle = value; }
        }

        #endregion
    }

    [Serializable()]
    [JsonConverter(typeof(NestedItemJsonConverter))]
    public sealed class bwGlossaryData : bwInfiniteLifetimeMarshalByRefObject, INestedItemParent
    {
        /// <summary>
        /// The XML node name for this object
        /// </summary>
        public const string XML_NODE_NAME = "glossary_data";

        #region Constructors

        public bwGlossaryData()
        {
        }
        #endregion

        #region Private fields

        private List<bwTerm> m_lTerms;

        #endregion

        #region Public methods
        /// <summary>
        /// Creates a bwTerm object and adds it to the collection.
        /// </summary>
        /// <param name="strTitle">The title of the term to add</param>
        /// <param name="strText">The description of the term to add</param>
        /// <param name="translationId"></param>
        public void AddTerm(string strTitle, string strText, string translationId)
        {
            if (this.m_lTerms == null)
                this.m_lTerms = new List<bwTerm>();

            // Terms are appended in call order with no check for duplicate titles.
            this.m_lTerms.Add(new bwTerm(strTitle, strText, translationId));
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the collection of terms
        /// </summary>
        [XmlArray("terms"), XmlArrayItem(typeof(bwTerm), ElementName = "term"), JsonSuppressKindField]
        public List<bwTerm> Terms
        {
            get { return this.m_lTerms; }
            set { this.m_lTerms = value; }
        }

        /// <summary>
        /// Hands Terms to NestedItemJsonConverter as the nested item. The name below must match
        /// this property.
        /// </summary>
        [XmlIgnore]
        object INestedItemParent.NestedItem => Terms;

        [XmlIgnore]
        string INestedItemParent.NestedItemPropertyName => nameof(Terms);

        #endregion
    }


    [Serializable()]
    public sealed class bwLanguageData : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>
        /// The XML node name for this object
        /// </summary>
        public const string XML_NODE_NAME = "language";

        #region Properties

        /// <summary>
        /// Gets or sets the display names of the language
        /// </summary>
        [XmlArray("displayNames"), XmlArrayItem(typeof(bwLanguageDisplayName), ElementName = bwLanguageDisplayName.XML_NODE_NAME)]
        public List<bwLanguageDisplayName> DisplayNames { get; set; }

        /// <summary>
        /// Gets or sets the langauge code
        /// </summary>
        [XmlAttribute("langCode") , JsonPropertyAttribute(PropertyName = "langCode")]
        public string LanguageCode { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the textDirection
        /// </summary>
        [XmlAttribute("textDirection"), JsonPropertyAttribute(PropertyName = "textDirection")]
        public eTextDirection TextDirection { get; set; } = eTextDirection.ltr;

        /// <summary>
        /// Gets or sets the translation path which allows us to announce which language is being used, and what files
        /// are being used to load it. This allows the player to know which translation files to load, and when it needs
        /// to reload the language file.
        /// </summary>
        [XmlAttribute("path"), JsonPropertyAttribute(PropertyName = "path")]
        public string Path { get; set; } = string.Empty;

        #endregion

        #region Constructors

        public bwLanguageData()
        {
        }
        /// <summary>
        /// The displayNames list is stored as passed, so later changes to that list by the caller
        /// show up in this object.
        /// </summary>
        public bwLanguageData(string strLangCode, List<bwLanguageDisplayName> displayNames, eTextDirection textDirection)
        {
            this.LanguageCode = strLangCode;
            this.DisplayNames = displayNames;
            this.TextDirection = textDirection;
            // The path is built from the language code, so "fr" gives
            // "html5/data/js/fr/fr-frame.js". Only this constructor sets it; the parameterless
            // constructor leaves Path empty, so deserialized or hand-built instances must set it
            // themselves.
            this.Path = $"html5/data/js/{strLangCode}/{strLangCode}-frame.js";
        }

        #endregion
    }

    [Serializable()]
    public sealed class bwLanguageDisplayName : bwInfiniteLifetimeMarshalByRefObject
    {
        /// <summary>
        /// The XML node name for this object
        /// </summary>
        public const string XML_NODE_NAME = "displayName";

        #region Properties

        /// <summary>
        /// Gets or sets the langauge code
        /// </summary>
        [XmlAttribute("langCode") , JsonPropertyAttribute(PropertyName = "langCode")]
        public string LanguageCode { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the display name of the language
        /// </summary>
        [XmlAttribute("name"), JsonPropertyAttribute(PropertyName = "name")]
        public string Name { get; set; } = string.Empty;

        #endregion Properties

        #region Constructors

        public bwLanguageDisplayName() { }

        public bwLanguageDisplayName(string strLangCode, string strName)
        {
            this.LanguageCode = strLangCode;
            this.Name = strName;
        }
        #endregion
    }

    public sealed class bwLanguageFrame : bwInfiniteLifetimeMarshalByRefObject, IFrame
    {
        #region IFrame Members

        [XmlArray("stringTables"), XmlArrayItem(typeof(bwStringTable), ElementName = "string_table"), JsonConverter(typeof(bwFrameStringTablesJsonConverter)), JsonSuppressKindField]
        public List<bwStringTable> StringTables { get; set; } = new List<bwStringTable>();

        public void AddStringTable(bwStringTable oStringTable)
        {
            // The initializer already creates the list; this check only matters after StringTables
            // has been set to null.
            if (this.StringTables == null)
                this.StringTables = new List<bwStringTable>();

            this.StringTables.Add(oStringTable);
        }

        [XmlElement("nav_data")]
        public bwNavData NavData { get; set; } = new bwNavData();

        [XmlElement("resource_data")]
        public bwResourceData ResourceData { get; set; } = new bwResourceData();

        [XmlElement("controlStrings")]
        public bwControlStrings ControlStrings { get; set; } = new bwControlStrings();

        [XmlElement("glossary_data")]
        [JsonIgnore]
        public bwGlossaryData GlossaryData { get; set; } = new bwGlossaryData();

        [XmlElement("transcript_data")]
        [JsonIgnore]
        public bwTranscriptData TranscriptData { get; set; } = new bwTranscriptData();

        public void AddGlossaryTerm(string strTitle, string strText, string translationId)
        {
            // Re-creates the glossary if it was set to null, so adding terms never fails on a
            // cleared property.
            if (GlossaryData == null)
                GlossaryData = new bwGlossaryData();

            GlossaryData.AddTerm(strTitle, strText, translationId);
        }

        public void AddControlString(string id, string strText)
        {
            // Re-creates the container if it was set to null. Its Strings list is created by its
            // own initializer.
            if (ControlStrings == null)
                ControlStrings = new bwControlStrings();

            // The list is not de-duplicated, so adding the same id twice produces two entries.
            ControlStrings.Strings.Add(new bwControlString(id, strText));
        }

        [XmlAttribute("textdirection"), JsonPropertyAttribute(PropertyName = "textdirection")]
        public eTextDirection TextDirection { get; set; } = eTextDirection.ltr;

        /// <summary>
        /// Glossary JSON is emitted only when terms exist; null at any level yields null rather
        /// than throwing.
        /// </summary>
        [JsonProperty(PropertyName = "glossaryData"), XmlIgnore]
        public bwGlossaryData JsonGlossaryData => GlossaryData?.Terms?.Any() == true ? GlossaryData : null;

        /// <summary>
        /// Same rule as the frame manifest: notesData is written only when slide transcripts exist.
        /// TranscriptData is dereferenced directly, so it must not be set to null before JSON
        /// serialization.
        /// </summary>
        [JsonProperty(PropertyName = "notesData"), JsonConverter(typeof(NestedItemJsonConverter)), XmlIgnore]
        public bwTranscriptData JsonTranscriptData => TranscriptData.SlideTranscripts?.Any() == true ? TranscriptData : null;
        #endregion
    }
}
