/*
 * Hosts a WinForms panel for editing publish compression settings and turns them to and from an
 * XML string. The settings are a video quality slider, a streaming or non-streaming choice, an
 * audio bitrate slider, an image quality slider and a normalize-audio checkbox. The XmlSettings
 * setter reads attributes through GetCompressionConfig and GetAttribValue and pushes them into the
 * controls inside UpdateUi. The getter writes the current control values back into the stored
 * string through SetCompressionConfig and SetAttribValue. While UpdateUi runs, the shared updating
 * flag tells the change handlers that a change comes from code, so useStandardConfig is not
 * flipped to custom. ShowPublishCompression hosts a fresh instance in a dialog and hands back
 * edited XML when the result is OK.
 */
namespace ElbeLia.Publish;

using System.Collections.Generic;
using System.Xml;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using Microsoft.VisualStudio.Threading;
using Zaldaren.Design;
using Zaldaren.Drawing;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Publishing;

/// <summary>
/// Kept out of the designer toolbox. The IPublishCompressionControl and IControl members at the end
/// are implemented explicitly and forward to the base Control.
/// </summary>
[ToolboxItem(false)]
public class EnhancedPublishCompressionControl : BaseUserControl, IPublishCompressionControl, Zaldaren.Doubles.Windows.Forms.IControl
{
    /// <summary>
    /// When true, the getter writes "web" to the value attribute, otherwise "custom". Reset sets
    /// it. Slider moves made outside UpdateUi clear it. A user radio choice sets it to whether
    /// streaming is checked.
    /// </summary>
    private bool useStandardConfig;
    private System.Windows.Forms.FlowLayoutPanel mainPanel;
    private System.Windows.Forms.FlowLayoutPanel videoPanel;
    private Zaldaren.Windows.Forms.Metro.MetroLabel videoQualityLabel;
    private Zaldaren.Windows.Forms.SimpleBorderPanel streamingVideoGroupBox;
    private System.Windows.Forms.FlowLayoutPanel streamingVideoPanel;
    private System.Windows.Forms.FlowLayoutPanel streamingVideoRadioContainerPanel;
    private Zaldaren.Windows.Forms.Metro.MetroRadioButton streamingVideoRadioButton;
    private Zaldaren.Windows.Forms.PanelEx streamingVideoSubPanel;
    private Zaldaren.Windows.Forms.Metro.MetroLabel streamingVideoDescriptionLabel;
    private Zaldaren.Windows.Forms.SimpleBorderPanel nonStreamingVideoGroupBox;
    private System.Windows.Forms.FlowLayoutPanel nonStreamingVideoPanel;
    private Zaldaren.Windows.Forms.Metro.MetroRadioButton nonStreamingVideoRadioButton;
    private Zaldaren.Windows.Forms.PanelEx nonStreamingVideoSubPanel;
    private Zaldaren.Windows.Forms.Metro.MetroLabel nonStreamingVideoDescriptionLabel;
    private System.Windows.Forms.FlowLayoutPanel nonStreamingVideoSliderContainerPanel;
    private Zaldaren.Windows.Forms.PanelEx nonStreamingVideoSliderPanel;
    protected Zaldaren.Windows.Forms.Metro.MetroTrackBar trackBarVideo;
    protected Zaldaren.Windows.Forms.Metro.MetroLabel labelVideoValue;
    private Zaldaren.Windows.Forms.PanelEx nonStreamingVideoSliderLabelPanel;
    protected Zaldaren.Windows.Forms.Metro.MetroLabel smallFileLabel;
    protected Zaldaren.Windows.Forms.Metro.MetroLabel highQualityLabel;
    private System.Windows.Forms.FlowLayoutPanel audioPanel;
    private Zaldaren.Windows.Forms.Metro.MetroLabel audioQualityLabel;
    private Zaldaren.Windows.Forms.PanelEx audioSliderPanel;
    protected Zaldaren.Windows.Forms.Metro.MetroTrackBar trackBarAudio;
    protected Zaldaren.Windows.Forms.Metro.MetroLabel labelAudioValue;
    protected Zaldaren.Windows.Forms.Metro.MetroCheckBox checkBoxNormalizeAudio;
    private System.Windows.Forms.FlowLayoutPanel imagePanel;
    private Zaldaren.Windows.Forms.Metro.MetroLabel imageQualityLabel;
    private Zaldaren.Windows.Forms.PanelEx imageSliderPanel;
    protected Zaldaren.Windows.Forms.Metro.MetroTrackBar trackBarImage;
    protected Zaldaren.Windows.Forms.Metro.MetroLabel labelImageValue;
    private Zaldaren.Windows.Forms.Metro.MetroLinkButton resetButton;
    private Zaldaren.Windows.Forms.PanelEx resetPanel;
    /// <summary>
    /// True only while an UpdateUi action runs. Handlers read it to tell code-driven changes from
    /// user changes.
    /// </summary>
    private bool updating;
    /// <summary>
    /// InitializeComponent must create the child controls before the appearance and default steps
    /// touch them. SetDefaults then sets the slider ranges and the starting values.
    /// </summary>
    public EnhancedPublishCompressionControl()
    {
        this.InitializeComponent();
        this.SetDefaultAppearance();
        this.SetDefaults();
    }
    private void SetDefaultAppearance()
    {
        // Padding takes left, top, right, bottom. Each section panel uses all four as its margin,
        // and the reset panel later keeps only left 21 and right 18.
        var leftRightPadding = new Padding(21, 14, 18, 11);
        this.videoPanel.Margin = leftRightPadding;
        this.audioPanel.Margin = leftRightPadding;
        this.imagePanel.Margin = leftRightPadding;
        this.videoQualityLabel.LabelType = MetroLabelType.SectionHeader;
        this.videoQualityLabel.Margin = Padding.Empty;
        this.audioQualityLabel.LabelType = MetroLabelType.SectionHeader;
        this.audioQualityLabel.Margin = Padding.Empty;
        this.imageQualityLabel.LabelType = MetroLabelType.SectionHeader;
        this.imageQualityLabel.Margin = Padding.Empty;
        // Replaces the Empty margin set just above with a bottom of 10 and zero elsewhere.
        this.videoQualityLabel.Margin = SetVerticalPadding(Padding.Empty, 0, 10);
        var borderColor = Color.FromArgb(255, 221, 227, 231);
        // Gives left and right 10, top 9 and bottom 11.
        var groupBoxPadding = SetVerticalPadding(new Padding(10), 9, 11);
        this.streamingVideoGroupBox.BorderColor = borderColor;
        this.streamingVideoGroupBox.Padding = groupBoxPadding;
        this.streamingVideoGroupBox.Margin = Padding.Empty;
        this.nonStreamingVideoGroupBox.BorderColor = borderColor;
        this.nonStreamingVideoGroupBox.Padding = groupBoxPadding;
        this.nonStreamingVideoGroupBox.Margin = Padding.Empty;
        // Overrides the Empty margin from above, leaving a 10-pixel gap below the streaming box
        // and above the non-streaming box.
        this.streamingVideoGroupBox.Margin = SetVerticalPadding(Padding.Empty, 0, 10);

        AdjustRadioButtonAppearance(this.streamingVideoRadioButton);
        AdjustRadioButtonAppearance(this.nonStreamingVideoRadioButton);

        // A `with` expression on the Padding struct copies the designer margin and indents it 28
        // pixels to the left, keeping the other sides.
        this.streamingVideoDescriptionLabel.Margin = this.streamingVideoDescriptionLabel.Margin with {Left = this.streamingVideoDescriptionLabel.Margin.Left + 28 };
        this.nonStreamingVideoDescriptionLabel.Margin = this.nonStreamingVideoDescriptionLabel.Margin with {Left = this.nonStreamingVideoDescriptionLabel.Margin.Left + 28 };
        this.nonStreamingVideoSliderContainerPanel.Margin = this.nonStreamingVideoSliderContainerPanel.Margin with {Left = this.nonStreamingVideoSliderContainerPanel.Margin.Left + 28 };

        this.nonStreamingVideoSliderPanel.Margin = SetVerticalPadding(Padding.Empty, 10, 0);
        this.audioSliderPanel.Margin = SetVerticalPadding(Padding.Empty, 10, 0);
        this.imageSliderPanel.Margin = SetVerticalPadding(Padding.Empty, 10, 0);
        // Keeps the 28-pixel left indent applied above and zeroes only the bottom.
        this.nonStreamingVideoSliderContainerPanel.Margin = this.nonStreamingVideoSliderContainerPanel.Margin with {Bottom = 0};
        this.nonStreamingVideoSliderLabelPanel.Margin = this.nonStreamingVideoSliderLabelPanel.Margin with {Bottom =  0};

        // Each trackbar sits at its panel's origin with no margin, and its value label is placed
        // flush against the trackbar's right edge at the same top.
        this.trackBarVideo.Location = Point.Empty;
        this.trackBarVideo.Margin = Padding.Empty;
        this.labelVideoValue.Margin = Padding.Empty;
        this.labelVideoValue.Location = new Point(this.trackBarVideo.Right, this.trackBarVideo.Top);

        this.trackBarAudio.Location = Point.Empty;
        this.trackBarAudio.Margin = Padding.Empty;
        this.labelAudioValue.Margin = Padding.Empty;
        this.labelAudioValue.Location = new Point(this.trackBarAudio.Right, this.trackBarAudio.Top);

        this.trackBarImage.Location = Point.Empty;
        this.trackBarImage.Margin = Padding.Empty;
        this.labelImageValue.Margin = Padding.Empty;
        this.labelImageValue.Location = new Point(this.trackBarImage.Right, this.trackBarImage.Top);
        // Adds 15 pixels above the checkbox, below the audio slider.
        this.checkBoxNormalizeAudio.Margin = this.checkBoxNormalizeAudio.Margin with {Top = 15};

        // Padding is a value type, so this is a copy. SetVerticalPadding below changes only its
        // own copy, and leftRightPadding stays as it was.
        var horizontalPadding = leftRightPadding;
        this.resetPanel.BackColor = Color.FromArgb(255, 240, 245, 247);
        this.resetPanel.Margin = new Padding(0, 10, 0, 0);
        this.resetPanel.Padding = SetVerticalPadding(horizontalPadding, 10, 12);
        // Takes the link colour from the active Metro theme.
        this.resetButton.SetSingleLinkColor(MetroTheme.ColorTable.TriggerLinkColor);
        this.resetButton.Padding = Padding.Empty;
        
    }
    /// <summary>
    /// Auto-sizes the radio button and docks it left. Its font comes from the theme's semibold font
    /// name at size 14.
    /// </summary>
    private static void AdjustRadioButtonAppearance(Zaldaren.Windows.Forms.Metro.MetroRadioButton radioButton)
    {
        radioButton.AutoSize = true;
        radioButton.Dock = DockStyle.Left;
        radioButton.Font = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.SemiBoldFontname, 14, FontStyle.Regular);
    }
    /// <summary>
    /// The Padding parameter is a copy, so the caller's value is untouched. Only top and bottom are
    /// replaced. For example, (new Padding(10), 9, 11) gives left 10, top 9, right 10, bottom 11.
    /// </summary>
    private static Padding SetVerticalPadding(Padding padding, int top, int bottom)
    {
        padding.Top = top;
        padding.Bottom = bottom;
        return padding;
    }
    /// <summary>
    /// Runs inside UpdateUi so the ValueChanged events fired here leave useStandardConfig alone.
    /// The audio range follows the bitrate table: a table of N entries gives slider positions 0 to
    /// N-1. Checking streaming first is followed by Reset, which sets UseStreaming false, so
    /// non-streaming ends up selected.
    /// </summary>
    private void SetDefaults()
    {
        this.UpdateUi(() =>
        {
            this.trackBarVideo.Minimum = 1;
            this.trackBarVideo.Maximum = 9;

            this.trackBarImage.Minimum = 10;
            this.trackBarImage.Maximum = 100;

            this.trackBarAudio.Minimum = 0;
            this.trackBarAudio.Maximum = PublishCompressionConstants.AudioQualityBitrates.Length - 1;

            this.streamingVideoRadioButton.Checked = true;
            this.Reset();
        });
    }

    /// <summary>
    /// Saves and restores the previous flag rather than clearing it. Nested calls, such as
    /// SetDefaults or the XmlSettings setter calling Reset, then keep the flag set until the
    /// outermost action ends. The finally block restores it even when the action throws, for
    /// example on an int.Parse failure.
    /// </summary>
    private void UpdateUi(Action updateAction)
    {
        var wasUpdating = this.updating;
        this.updating = true;
        try
        {
            updateAction();

        }
        finally
        {
            this.updating = wasUpdating;
        }
    }

    /// <summary>
    /// The standard preset is video 5, 56 kbps audio, image 100 and non-streaming. The Bitrate
    /// setter turns 56 into its slider index. NormalizeAudio is not touched here.
    /// </summary>
    private void Reset()
    {
        this.UpdateUi(() =>
        {
            this.VideoQuality = 5;
            this.Bitrate = 56;
            this.ImageQuality = 100;
            this.UseStreaming = false;
            this.useStandardConfig = true;
        });
    }

    public IPublishTarget Target { get; set; }

    /// <summary>
    /// Reads and writes only the image trackbar's back colour, and is hidden from the property grid
    /// and designer serialization.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Color SliderBackColor
    {
        get
        {
            return this.trackBarImage.BackColor;
        }
        set
        {
            this.trackBarImage.BackColor = value;
        }
    }

    /// <summary>
    /// Prefix is joined with "publishcompression" below to form the element name that holds the
    /// option entry in the XML.
    /// </summary>
    public string Prefix
    {
        get
        {
            return Zaldaren.Windows.Forms.Publishing.BaseTarget .GlobalAudioCompressionPrefix;
        }
    }
    private string PublishCompressionString
    {
        get
        {
            return this.Prefix + "publishcompression";
        }
    }

    /// <summary>
    /// Holds the last string given to the XmlSettings setter. The getter builds on it without
    /// storing its result, so other elements or attributes already in it are kept in each output.
    /// </summary>
    private string xml = string.Empty;

    public string XmlSettings
    {
        get
        {
            // If the stored string is not XML, each SetCompressionConfig call leaves it unchanged.
            // The getter then returns that string as it is. An empty one becomes a new section.
            string suffix = xml;


            // Each call loads, edits and re-serializes the string. With an empty stored string and
            // default settings, this yields one option element carrying value="web", audio="56",
            // jpeg="100", video="5", normalizeAudio="0" and adaptiveVideo="False".
            suffix = this.SetCompressionConfig(suffix, "value", this.useStandardConfig ? "web" : "custom");
            suffix = this.SetCompressionConfig(suffix, "audio", this.Bitrate.ToString());
            suffix = this.SetCompressionConfig(suffix, "jpeg", this.ImageQuality.ToString());
            suffix = this.SetCompressionConfig(suffix, "video", this.VideoQuality.ToString());
            suffix = this.SetCompressionConfig(suffix, "normalizeAudio", this.NormalizeAudio ? "1" : "0");
            suffix = this.SetCompressionConfig(suffix, "adaptiveVideo", this.UseStreaming.ToString());
            return suffix;
        }
        set
        {
            // The raw value is stored before the check. A null or empty value leaves every control
            // as it was.
            this.xml = value;
            if (string.IsNullOrEmpty(this.xml))
            {
                return;
            }
            // Read before UpdateUi. It falls back to "web" when the attribute is missing or empty
            // or the XML fails to parse. Anything other than "custom", compared
            // case-insensitively, restores the standard preset.
            var qual = this.GetCompressionConfig(value, "value", "web", a => a);
            this.UpdateUi(() =>
            {

                // Each missing attribute falls back to the same number Reset uses. Parsing uses
                // the invariant culture, and a non-numeric value throws out of the setter.
                if (string.Compare(qual, "custom", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    this.ImageQuality = this.GetCompressionConfig(value, "jpeg", 100,
                        jq => int.Parse(jq, System.Globalization.NumberFormatInfo.InvariantInfo));
                    this.VideoQuality = this.GetCompressionConfig(value, "video", 5,
                        vq => int.Parse(vq, System.Globalization.NumberFormatInfo.InvariantInfo));
                    this.Bitrate = this.GetCompressionConfig(value, "audio", 56,
                        aq => int.Parse(aq, System.Globalization.NumberFormatInfo.InvariantInfo));
                    this.useStandardConfig = false;
                }
                else
                {
                    this.Reset();
                }
                // Runs for both branches and after Reset, so the stored streaming choice overrides
                // Reset's false. bool.Parse reads the "True"/"False" text that the getter writes.
                this.UseStreaming = this.GetCompressionConfig(value, "adaptiveVideo", false, bool.Parse);
                // Only the exact text "1" counts as checked. Anything else, including "true",
                // gives false.
                this.NormalizeAudio = this.GetCompressionConfig(value, "normalizeAudio", false, na => na == "1");
            });
        }
    }
    public Control AsControl()
    {
        return this;
    }
    private int VideoQuality
    {
        get
        {
            return this.trackBarVideo.Value;
        }
        set
        {
            this.trackBarVideo.Value = value;
        }
    }
    private int ImageQuality
    {
        get
        {
            return this.trackBarImage.Value;
        }
        set
        {
            this.trackBarImage.Value = value;
        }
    }

    private bool NormalizeAudio
    {
        get
        {
            return this.checkBoxNormalizeAudio.Checked;
        }
        set
        {
            this.checkBoxNormalizeAudio.Checked = value;
        }
    }
    /// <summary>
    /// Keeps the two radios opposite and disables the video slider while streaming is chosen.
    /// Setting Checked raises the radio handlers, which call back into this setter. This settles
    /// because CheckedChanged is raised only when the value actually changes.
    /// </summary>
    private bool UseStreaming
    {
        get
        {
            return this.streamingVideoRadioButton.Checked;
        }
        set
        {
            this.streamingVideoRadioButton.Checked = value;
            this.nonStreamingVideoRadioButton.Checked = value == false; 
            this.trackBarVideo.Enabled = !value;
        }
    }
    /// <summary>
    /// The slider holds an index into AudioQualityBitrates, not a bitrate. The getter maps an
    /// out-of-range index to 56. The setter maps a bitrate missing from the table to the index of
    /// 56.
    /// </summary>
    protected int Bitrate
    {
        get
        {
            var i = this.trackBarAudio.Value;
            if (i >= 0 && i < PublishCompressionConstants.AudioQualityBitrates.Length)
                return PublishCompressionConstants.AudioQualityBitrates[i];
            else
                return 56;
        }
        set
        {
            var bitRates = PublishCompressionConstants.AudioQualityBitrates.ToList();
            var index = bitRates.IndexOf(value);
            var defaultValue = bitRates.IndexOf(56);
            var newValue = index >= 0 ? index : defaultValue;
            this.trackBarAudio.Value = newValue;
        }
    }

    /// <summary>
    /// Passes null as the fallback, so a missing or empty attribute or unparsable XML returns
    /// defaultValue. Exceptions thrown by the converter are not caught here.
    /// </summary>
    private T GetCompressionConfig<T>(string xmlString, string attributeName, T defaultValue, Func<string, T> attribValueConverter)
    {
        string str = GetAttribValue(xmlString, this.PublishCompressionString, "option", attributeName, null!);
        if (str is null)
        {
            return defaultValue;
        }
        T s = attribValueConverter(str);
        return s;
    }
    /// <summary>
    /// The string is passed by ref, so it comes back rewritten on success and unchanged when
    /// SetAttribValue fails.
    /// </summary>
    private string SetCompressionConfig(string res, string attributeName, string value)
    {
        SetAttribValue(ref res, this.PublishCompressionString, "option", attributeName, value);
        return res;
    }
    /// <summary>
    /// The section is first looked for as a child of the document element, then as the document
    /// element itself. Both a wrapped section and a bare one are found. Only the first option child
    /// is read. An empty attribute or any exception, such as malformed XML, yields defaultValue.
    /// </summary>
    private static string GetAttribValue(string xml, string rootNodeName, string subNodeName, string attributeName, string defaultValue)
    {
        XmlDocument xmlDocument = new XmlDocument();
        try
        {
            xmlDocument.LoadXml(xml);
            if (xmlDocument.DocumentElement is null)
                return defaultValue;
            XmlNode? xmlNode = xmlDocument.DocumentElement.SelectSingleNode(rootNodeName);
            if (xmlNode == null && xmlDocument.DocumentElement.Name == rootNodeName)
            {
                xmlNode = xmlDocument.DocumentElement;
            }
            if (xmlNode != null)
            {
                XmlNode? xmlNode2 = xmlNode.SelectSingleNode(subNodeName);
                if (HasAttributeNode(xmlNode2, attributeName))
                {
                    string text = xmlNode2.Attributes[attributeName].Value;
                    return string.IsNullOrEmpty(text) ? defaultValue : text;
                }
            }
        }
        catch
        {
            return defaultValue;
        }
        return defaultValue;
    }

    
    /// <summary>
    /// Creates (or updates) the section/entry in the XML and sets its attribute to the passed value.
    /// An empty XML starts as the root section alone.
    /// </summary>
    public static void SetAttribValue(ref string xml, string rootNodeName, string subNodeName, string attributeName, string value)
    {
        // When neither the document element nor its child matches the section name, a new section
        // is appended under the existing document element. A missing option child and a missing
        // attribute are then created in turn.
        XmlDocument xmlDocument = new XmlDocument();
        try
        {
            xmlDocument.LoadXml(string.IsNullOrEmpty(xml) ? "<" + rootNodeName + "/>" : xml);
            if (xmlDocument.DocumentElement is null)
                return;
            XmlNode? xmlNode = xmlDocument.DocumentElement.SelectSingleNode(rootNodeName);
            if (xmlNode == null && xmlDocument.DocumentElement.Name == rootNodeName)
            {
                xmlNode = xmlDocument.DocumentElement;
            }
            if (xmlNode == null)
            {
                xmlNode = xmlDocument.DocumentElement.AppendChild(xmlDocument.CreateElement(rootNodeName));
            }
            if (xmlNode is null)
                return;
            XmlNode? xmlNode2 = xmlNode.SelectSingleNode(subNodeName);
            if (xmlNode2 is null)
            {
                xmlNode2 = xmlNode.AppendChild(xmlDocument.CreateElement(subNodeName));
            }
            if (!HasAttributeNode(xmlNode2, attributeName))
            {
                xmlNode2.Attributes.Append(xmlDocument.CreateAttribute(attributeName));
            }
            if (HasAttributeNode(xmlNode2, attributeName))
            {
                xmlNode2.Attributes[attributeName].Value = value.ToString();
                // The ref string is replaced only here, after the attribute has been set.
                xml = SaveXml(xmlDocument);
            }
        }
        catch (Exception ex)
        {
            // Any failure, including text that is not XML, is reported in the background without
            // waiting and leaves the ref string as it was.
            Zaldaren.Instances.ErrorReporter.SendSilentlyAsync(ex).Forget();
        }
    }
    /// <summary>
    /// Serializes the whole document into a string through a StringWriter that is disposed once the
    /// text has been read.
    /// </summary>
    public static string SaveXml(XmlDocument xd)
    {
        using (StringWriter stringWriter = new StringWriter())
        {
            XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
            xmlTextWriter.Formatting = Formatting.Indented;
            xd.Save(stringWriter);
            return stringWriter.ToString();
        }
    }
    /// <summary>
    /// Returns false for a null node, an empty attribute name, a node with no attribute collection,
    /// or an attribute that is absent.
    /// </summary>
    private static bool HasAttributeNode(XmlNode? node, string attribname)
    {
        return node != null && !string.IsNullOrEmpty(attribname) && node.Attributes is not null && node.Attributes[attribname] != null;
    }
    /// <summary>
    /// Designer layout and event wiring. The trackbar values and ranges set here are later replaced
    /// by SetDefaults and Reset in the constructor.
    /// </summary>
    private void InitializeComponent()
    {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElbeLia.Publish.EnhancedPublishCompressionControl));
            this.labelImageValue = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.trackBarImage = new Zaldaren.Windows.Forms.Metro.MetroTrackBar();
            this.labelAudioValue = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.trackBarAudio = new Zaldaren.Windows.Forms.Metro.MetroTrackBar();
            this.labelVideoValue = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.trackBarVideo = new Zaldaren.Windows.Forms.Metro.MetroTrackBar();
            this.smallFileLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.highQualityLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.checkBoxNormalizeAudio = new Zaldaren.Windows.Forms.Metro.MetroCheckBox();
            this.mainPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.videoPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.videoQualityLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.streamingVideoGroupBox = new Zaldaren.Windows.Forms.SimpleBorderPanel();
            this.streamingVideoPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.streamingVideoSubPanel = new Zaldaren.Windows.Forms.PanelEx();
            this.streamingVideoRadioContainerPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.streamingVideoRadioButton = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.streamingVideoDescriptionLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.nonStreamingVideoGroupBox = new Zaldaren.Windows.Forms.SimpleBorderPanel();
            this.nonStreamingVideoPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.nonStreamingVideoSubPanel = new Zaldaren.Windows.Forms.PanelEx();
            this.nonStreamingVideoRadioButton = new Zaldaren.Windows.Forms.Metro.MetroRadioButton();
            this.nonStreamingVideoDescriptionLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.nonStreamingVideoSliderContainerPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.nonStreamingVideoSliderPanel = new Zaldaren.Windows.Forms.PanelEx();
            this.nonStreamingVideoSliderLabelPanel = new Zaldaren.Windows.Forms.PanelEx();
            this.audioPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.audioQualityLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.audioSliderPanel = new Zaldaren.Windows.Forms.PanelEx();
            this.imagePanel = new System.Windows.Forms.FlowLayoutPanel();
            this.imageQualityLabel = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this.imageSliderPanel = new Zaldaren.Windows.Forms.PanelEx();
            this.resetPanel = new Zaldaren.Windows.Forms.PanelEx();
            this.resetButton = new Zaldaren.Windows.Forms.Metro.MetroLinkButton();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarImage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarAudio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVideo)).BeginInit();
            this.mainPanel.SuspendLayout();
            this.videoPanel.SuspendLayout();
            this.streamingVideoGroupBox.SuspendLayout();
            this.streamingVideoPanel.SuspendLayout();
            this.streamingVideoSubPanel.SuspendLayout();
            this.nonStreamingVideoGroupBox.SuspendLayout();
            this.nonStreamingVideoPanel.SuspendLayout();
            this.nonStreamingVideoSubPanel.SuspendLayout();
            this.nonStreamingVideoSliderContainerPanel.SuspendLayout();
            this.nonStreamingVideoSliderPanel.SuspendLayout();
            this.nonStreamingVideoSliderLabelPanel.SuspendLayout();
            this.audioPanel.SuspendLayout();
            this.audioSliderPanel.SuspendLayout();
            this.imagePanel.SuspendLayout();
            this.imageSliderPanel.SuspendLayout();
            this.resetPanel.SuspendLayout();
            this.SuspendLayout();
            resources.ApplyResources(this.labelImageValue, "labelImageValue");
            this.labelImageValue.Name = "labelImageValue";
            this.trackBarImage.BackColor = System.Drawing.SystemColors.Control;
            this.trackBarImage.LargeChange = 10;
            resources.ApplyResources(this.trackBarImage, "trackBarImage");
            this.trackBarImage.Maximum = 100;
            this.trackBarImage.Minimum = 10;
            this.trackBarImage.Name = "trackBarImage";
            this.trackBarImage.TickFrequency = 10;
            this.trackBarImage.Value = 80;
            this.trackBarImage.ValueChanged += new System.EventHandler(this.trackBarImage_ValueChanged);
            resources.ApplyResources(this.labelAudioValue, "labelAudioValue");
            this.labelAudioValue.Name = "labelAudioValue";
            resources.ApplyResources(this.trackBarAudio, "trackBarAudio");
            this.trackBarAudio.LargeChange = 1;
            this.trackBarAudio.Maximum = 11;
            this.trackBarAudio.Name = "trackBarAudio";
            this.trackBarAudio.ValueChanged += new System.EventHandler(this.trackBarAudio_ValueChanged);
            resources.ApplyResources(this.labelVideoValue, "labelVideoValue");
            this.labelVideoValue.Name = "labelVideoValue";
            resources.ApplyResources(this.trackBarVideo, "trackBarVideo");
            this.trackBarVideo.LargeChange = 1;
            this.trackBarVideo.Maximum = 9;
            this.trackBarVideo.Minimum = 1;
            this.trackBarVideo.Name = "trackBarVideo";
            this.trackBarVideo.Value = 5;
            this.trackBarVideo.ValueChanged += new System.EventHandler(this.trackBarVideo_ValueChanged);
            resources.ApplyResources(this.smallFileLabel, "smallFileLabel");
            this.smallFileLabel.Name = "smallFileLabel";
            resources.ApplyResources(this.highQualityLabel, "highQualityLabel");
            this.highQualityLabel.Name = "highQualityLabel";
            resources.ApplyResources(this.checkBoxNormalizeAudio, "checkBoxNormalizeAudio");
            this.checkBoxNormalizeAudio.Name = "checkBoxNormalizeAudio";
            this.checkBoxNormalizeAudio.WordWrap = false;
            this.checkBoxNormalizeAudio.CheckedChanged += new System.EventHandler(this.checkBoxNormalizeAudio_CheckedChanged);
            resources.ApplyResources(this.mainPanel, "mainPanel");
            this.mainPanel.Controls.Add(this.videoPanel);
            this.mainPanel.Controls.Add(this.audioPanel);
            this.mainPanel.Controls.Add(this.imagePanel);
            this.mainPanel.Controls.Add(this.resetPanel);
            this.mainPanel.Name = "mainPanel";
            resources.ApplyResources(this.videoPanel, "videoPanel");
            this.videoPanel.Controls.Add(this.videoQualityLabel);
            this.videoPanel.Controls.Add(this.streamingVideoGroupBox);
            this.videoPanel.Controls.Add(this.nonStreamingVideoGroupBox);
            this.videoPanel.Name = "videoPanel";
            resources.ApplyResources(this.videoQualityLabel, "videoQualityLabel");
            this.videoQualityLabel.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SectionHeader;
            this.videoQualityLabel.Name = "videoQualityLabel";
            resources.ApplyResources(this.streamingVideoGroupBox, "streamingVideoGroupBox");
            this.streamingVideoGroupBox.Controls.Add(this.streamingVideoPanel);
            this.streamingVideoGroupBox.Name = "streamingVideoGroupBox";
            this.streamingVideoGroupBox.TabStop = false;
            resources.ApplyResources(this.streamingVideoPanel, "streamingVideoPanel");
            this.streamingVideoPanel.Controls.Add(this.streamingVideoSubPanel);
            this.streamingVideoPanel.Controls.Add(this.streamingVideoDescriptionLabel);
            this.streamingVideoPanel.Name = "streamingVideoPanel";
            resources.ApplyResources(this.streamingVideoSubPanel, "streamingVideoSubPanel");
            this.streamingVideoSubPanel.Controls.Add(this.streamingVideoRadioContainerPanel);
            this.streamingVideoSubPanel.Name = "streamingVideoSubPanel";
            this.streamingVideoRadioContainerPanel.Controls.Add(this.streamingVideoRadioButton);
            this.streamingVideoRadioContainerPanel.Name = "streamingVideoRadioContainerPanel";
            this.streamingVideoRadioButton.AutoToolTip = false;
            resources.ApplyResources(this.streamingVideoRadioButton, "streamingVideoRadioButton");
            this.streamingVideoRadioButton.Name = "streamingVideoRadioButton";
            this.streamingVideoRadioButton.TabStop = true;
            this.streamingVideoRadioButton.CheckedChanged += new System.EventHandler(this.streamingVideoRadioButton_CheckedChanged);
            resources.ApplyResources(this.streamingVideoDescriptionLabel, "streamingVideoDescriptionLabel");
            this.streamingVideoDescriptionLabel.Name = "streamingVideoDescriptionLabel";
            resources.ApplyResources(this.nonStreamingVideoGroupBox, "nonStreamingVideoGroupBox");
            this.nonStreamingVideoGroupBox.Controls.Add(this.nonStreamingVideoPanel);
            this.nonStreamingVideoGroupBox.Name = "nonStreamingVideoGroupBox";
            this.nonStreamingVideoGroupBox.TabStop = false;
            resources.ApplyResources(this.nonStreamingVideoPanel, "nonStreamingVideoPanel");
            this.nonStreamingVideoPanel.Controls.Add(this.nonStreamingVideoSubPanel);
            this.nonStreamingVideoPanel.Controls.Add(this.nonStreamingVideoDescriptionLabel);
            this.nonStreamingVideoPanel.Controls.Add(this.nonStreamingVideoSliderContainerPanel);
            this.nonStreamingVideoPanel.Name = "nonStreamingVideoPanel";
            this.nonStreamingVideoSubPanel.Controls.Add(this.nonStreamingVideoRadioButton);
            resources.ApplyResources(this.nonStreamingVideoSubPanel, "nonStreamingVideoSubPanel");
            this.nonStreamingVideoSubPanel.Name = "nonStreamingVideoSubPanel";
            resources.ApplyResources(this.nonStreamingVideoRadioButton, "nonStreamingVideoRadioButton");
            this.nonStreamingVideoRadioButton.AutoToolTip = false;
            this.nonStreamingVideoRadioButton.Name = "nonStreamingVideoRadioButton";
            this.nonStreamingVideoRadioButton.TabStop = true;
            this.nonStreamingVideoRadioButton.CheckedChanged += new System.EventHandler(this.nonStreamingVideoRadioButton_CheckedChanged);
            resources.ApplyResources(this.nonStreamingVideoDescriptionLabel, "nonStreamingVideoDescriptionLabel");
            this.nonStreamingVideoDescriptionLabel.Name = "nonStreamingVideoDescriptionLabel";
            resources.ApplyResources(this.nonStreamingVideoSliderContainerPanel, "nonStreamingVideoSliderContainerPanel");
            this.nonStreamingVideoSliderContainerPanel.Controls.Add(this.nonStreamingVideoSliderPanel);
            this.nonStreamingVideoSliderContainerPanel.Controls.Add(this.nonStreamingVideoSliderLabelPanel);
            this.nonStreamingVideoSliderContainerPanel.Name = "nonStreamingVideoSliderContainerPanel";
            resources.ApplyResources(this.nonStreamingVideoSliderPanel, "nonStreamingVideoSliderPanel");
            this.nonStreamingVideoSliderPanel.Controls.Add(this.trackBarVideo);
            this.nonStreamingVideoSliderPanel.Controls.Add(this.labelVideoValue);
            this.nonStreamingVideoSliderPanel.Name = "nonStreamingVideoSliderPanel";
            this.nonStreamingVideoSliderLabelPanel.Controls.Add(this.smallFileLabel);
            this.nonStreamingVideoSliderLabelPanel.Controls.Add(this.highQualityLabel);
            resources.ApplyResources(this.nonStreamingVideoSliderLabelPanel, "nonStreamingVideoSliderLabelPanel");
            this.nonStreamingVideoSliderLabelPanel.Name = "nonStreamingVideoSliderLabelPanel";
            resources.ApplyResources(this.audioPanel, "audioPanel");
            this.audioPanel.Controls.Add(this.audioQualityLabel);
            this.audioPanel.Controls.Add(this.audioSliderPanel);
            this.audioPanel.Controls.Add(this.checkBoxNormalizeAudio);
            this.audioPanel.Name = "audioPanel";
            resources.ApplyResources(this.audioQualityLabel, "audioQualityLabel");
            this.audioQualityLabel.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SectionHeader;
            this.audioQualityLabel.Name = "audioQualityLabel";
            resources.ApplyResources(this.audioSliderPanel, "audioSliderPanel");
            this.audioSliderPanel.Controls.Add(this.trackBarAudio);
            this.audioSliderPanel.Controls.Add(this.labelAudioValue);
            this.audioSliderPanel.Name = "audioSliderPanel";
            resources.ApplyResources(this.imagePanel, "imagePanel");
            this.imagePanel.Controls.Add(this.imageQualityLabel);
            this.imagePanel.Controls.Add(this.imageSliderPanel);
            this.imagePanel.Name = "imagePanel";
            resources.ApplyResources(this.imageQualityLabel, "imageQualityLabel");
            this.imageQualityLabel.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.SectionHeader;
            this.imageQualityLabel.Name = "imageQualityLabel";
            resources.ApplyResources(this.imageSliderPanel, "imageSliderPanel");
            this.imageSliderPanel.Controls.Add(this.trackBarImage);
            this.imageSliderPanel.Controls.Add(this.labelImageValue);
            this.imageSliderPanel.Name = "imageSliderPanel";
            resources.ApplyResources(this.resetPanel, "resetPanel");
            this.resetPanel.BackColor = System.Drawing.Color.White;
            this.resetPanel.Controls.Add(this.resetButton);
            this.resetPanel.Name = "resetPanel";
            resources.ApplyResources(this.resetButton, "resetButton");
            this.resetButton.DisabledLinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(168)))), ((int)(((byte)(168)))), ((int)(((byte)(168)))));
            this.resetButton.LabelType = Zaldaren.Windows.Forms.Metro.MetroLinkLabelType.Normal;
            this.resetButton.Name = "resetButton";
            this.resetButton.TabStop = true;
            this.resetButton.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.resetButton_LinkClicked);
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.mainPanel);
            this.Name = "EnhancedPublishCompressionControl";
            ((System.ComponentModel.ISupportInitialize)(this.trackBarImage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarAudio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarVideo)).EndInit();
            this.mainPanel.ResumeLayout(false);
            this.mainPanel.PerformLayout();
            this.videoPanel.ResumeLayout(false);
            this.videoPanel.PerformLayout();
            this.streamingVideoGroupBox.ResumeLayout(false);
            this.streamingVideoGroupBox.PerformLayout();
            this.streamingVideoPanel.ResumeLayout(false);
            this.streamingVideoPanel.PerformLayout();
            this.streamingVideoSubPanel.ResumeLayout(false);
            this.streamingVideoSubPanel.PerformLayout();
            this.nonStreamingVideoGroupBox.ResumeLayout(false);
            this.nonStreamingVideoGroupBox.PerformLayout();
            this.nonStreamingVideoPanel.ResumeLayout(false);
            this.nonStreamingVideoPanel.PerformLayout();
            this.nonStreamingVideoSubPanel.ResumeLayout(false);
            this.nonStreamingVideoSubPanel.PerformLayout();
            this.nonStreamingVideoSliderContainerPanel.ResumeLayout(false);
            this.nonStreamingVideoSliderContainerPanel.PerformLayout();
            this.nonStreamingVideoSliderPanel.ResumeLayout(false);
            this.nonStreamingVideoSliderPanel.PerformLayout();
            this.nonStreamingVideoSliderLabelPanel.ResumeLayout(false);
            this.nonStreamingVideoSliderLabelPanel.PerformLayout();
            this.audioPanel.ResumeLayout(false);
            this.audioPanel.PerformLayout();
            this.audioSliderPanel.ResumeLayout(false);
            this.audioSliderPanel.PerformLayout();
            this.imagePanel.ResumeLayout(false);
            this.imagePanel.PerformLayout();
            this.imageSliderPanel.ResumeLayout(false);
            this.imageSliderPanel.PerformLayout();
            this.resetPanel.ResumeLayout(false);
            this.resetPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

    }
    /// <summary>
    /// Loads the caller's XML into a fresh control before showing it. On OK the ref string is
    /// replaced with the getter's rebuilt XML. On any other result the string is left alone and the
    /// project's player type is set back to its value from before the dialog.
    /// </summary>
    public static DialogResult ShowPublishCompression(ref string xmlSettings)
    {
        using var publishCompressionForm = new Zaldaren.Windows.Forms.Metro.MetroDialog();
        publishCompressionForm.Text = Zaldaren.Resources.Properties.Resources.PublishQuality;
        IPublishCompressionControl publishCompressionControl = GetPublishCompressionControl();

        publishCompressionForm.Controls.Add(publishCompressionControl.AsControl());
        publishCompressionForm.ClientSize = new System.Drawing.Size(publishCompressionControl.Width, publishCompressionControl.Height + 70);
        publishCompressionForm.Padding = new System.Windows.Forms.Padding(0, 0, 0, 0);

        publishCompressionControl.Dock = DockStyle.Fill;
        // Runs after docking and before the dialog shows, so the controls display the stored
        // settings when it opens.
        publishCompressionControl.XmlSettings = xmlSettings;
        publishCompressionForm.ShowHelpLink = true;
        publishCompressionForm.HelpLinkText = Zaldaren.Resources.Properties.Resources.PublishQualityLearnMore;
        if (publishCompressionForm.AcceptButton is Control c)
            c.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        if (publishCompressionForm.CancelButton is Control c2)
            c2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        // Sets the client area to exactly the control's size, replacing the 70-pixel-taller size
        // set above.
        publishCompressionForm.ClientSize = new System.Drawing.Size(publishCompressionControl.Width, publishCompressionControl.Height);

        // Taken from the current project before the dialog runs, so the player type can be
        // restored afterward.
        var playerData = ProjectProvider.Current.PlayerData;
        // save the player
        var oldPlayer = playerData.PlayerType;

        var r = publishCompressionForm.ShowDialog();
        if (r == DialogResult.OK)
            xmlSettings = publishCompressionControl.XmlSettings;
        else
        {
            // Let's just revert back to the previous player just to be safe
            playerData.PlayerType = oldPlayer;
        }

        return r;
    }

    /// <summary>
    /// Returns a new control on each call, so every dialog starts from the designer defaults.
    /// </summary>
    private static IPublishCompressionControl GetPublishCompressionControl()
    {
        return new EnhancedPublishCompressionControl();
    }

    /// <summary>
    /// The label is always refreshed. Only user moves mark the settings as custom, and the virtual
    /// hook runs in either case.
    /// </summary>
    private void trackBarVideo_ValueChanged(object sender, EventArgs e)
    {
        this.labelVideoValue.Text = this.trackBarVideo.Value.ToString();
        if (!this.updating)
        {
            this.useStandardConfig = false;
        }
        this.OnTrackBarVideoValueChanged();
    }

    private void trackBarAudio_ValueChanged(object sender, EventArgs e)
    {
        // Shows the bitrate stored at the slider index, followed by "kbps".
        this.labelAudioValue.Text = PublishCompressionConstants.AudioQualityBitrates[this.trackBarAudio.Value].ToString() + " kbps";
        if (!this.updating)
        {
            this.useStandardConfig = false;
        }
        this.OnTrackbarAudioValueChanged();
    }

    private void trackBarImage_ValueChanged(object sender, EventArgs e)
    {
        this.labelImageValue.Text = $"{trackBarImage.Value}%";
        if (!this.updating)
        {
            this.useStandardConfig = false;
        }
        this.OnTrackbarImageValueChanged();
    }

    /// <summary>
    /// Compares by reference and unchecks every other button in the group. The radios sit in
    /// separate containers, so WinForms does not group them on its own.
    /// </summary>
    private void EnforceRadioButtonGroup(RadioButton leaveAlone, IEnumerable<RadioButton> group)
    {
        //turn off all the other buttons
        foreach (RadioButton c2 in group)
        {
            if (c2 != leaveAlone)
            {
                c2.Checked = false;
            }
        }
    }

    private void checkBoxNormalizeAudio_CheckedChanged(object sender, EventArgs e)
    {
        this.OnCheckboxNormalizeAudioValueChanged();
    }
    protected virtual void OnTrackBarVideoValueChanged()
    {
    }
    protected virtual void OnTrackbarAudioValueChanged()
    {
    }
    protected virtual void OnTrackbarImageValueChanged()
    {
    }
    protected virtual void OnCheckboxNormalizeAudioValueChanged()
    {
    }

    /// <summary>
    /// For a user-made streaming choice, a failed unified-player feature check unchecks the radio.
    /// That uncheck raises this handler again with Checked false, which sets UseStreaming false and
    /// so checks the non-streaming radio. During UpdateUi the check is skipped.
    /// </summary>
    private void streamingVideoRadioButton_CheckedChanged(object sender, EventArgs e)
    {
        RadioButton radioButton = sender as RadioButton;

        if (radioButton is null)
            return;

        if (radioButton.Checked && !this.updating && !UnifiedPlayerOnlyFeatures.CanUseUnifiedOnlyFeature(this.ParentForm, ProjectProvider.Current, UnifiedPlayerOnlyFeatures.AdaptiveStreamingVideo))
        {
            radioButton.Checked = false;
            return;
        }

        StreamingRelatedRadioButtonCheckChanged(radioButton, e);

        this.UseStreaming = radioButton.Checked;
        
    }
    /// <summary>
    /// Mirrors the streaming handler without a feature check. A checked non-streaming radio means
    /// UseStreaming is false.
    /// </summary>
    private void nonStreamingVideoRadioButton_CheckedChanged(object sender, EventArgs e)
    {
        if (sender is not RadioButton radioButton)
            return;

        StreamingRelatedRadioButtonCheckChanged(radioButton, e);

        this.UseStreaming = !radioButton.Checked;
    }
    /// <summary>
    /// Acts only for the newly checked button. It unchecks its partner and restores TabStop on
    /// both. Outside UpdateUi, choosing streaming counts as the standard configuration and choosing
    /// non-streaming counts as custom.
    /// </summary>
    private void StreamingRelatedRadioButtonCheckChanged(RadioButton button, EventArgs e)
    {
        if (!button.Checked)
        {
            return;
        }

        var radioButtons = new [] {
            this.streamingVideoRadioButton,
            this.nonStreamingVideoRadioButton,
        };
        this.EnforceRadioButtonGroup(button, radioButtons);
        foreach (var radio in radioButtons)
        {
            radio.TabStop = true;
        }
        if (!this.updating)
        {
            this.useStandardConfig = this.streamingVideoRadioButton.Checked;
        }
    }

    /// <summary>
    /// Reset runs inside UpdateUi, but checking streaming here does not. The unified-player feature
    /// check therefore applies before streaming can take effect.
    /// </summary>
    private void resetButton_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
        Reset();
        this.streamingVideoRadioButton.Checked = true;
    }

    #region IControl interface
    /// <summary>
    /// Explicit interface members so that code holding IPublishCompressionControl can read the
    /// control's size.
    /// </summary>
    int IPublishCompressionControl.Width
    {
        get
        {
            return base.Width;
        }
    }
    int IPublishCompressionControl.Height
    {
        get
        {
            return base.Height;
        }
    }
    /// <summary>
    /// These IControl members pass straight through to the matching Control members of this
    /// instance.
    /// </summary>
    string Zaldaren.Doubles.Windows.Forms.IControl.Name
    {
        get
        {
            return this.Name;
        }
    }

    string Zaldaren.Doubles.Windows.Forms.IControl.AccessibleName
    {
        get
        {
            return this.AccessibleName;
        }
    }

    bool Zaldaren.Doubles.Windows.Forms.IControl.Focus()
    {
        return this.Focus();
    }

    void Zaldaren.Doubles.Windows.Forms.IControl.BringToFront()
    {
        this.BringToFront();
    }

    void Zaldaren.Doubles.Windows.Forms.IControl.SendToBack()
    {
        this.SendToBack();
    }

    object Zaldaren.Doubles.Windows.Forms.IControl.Invoke(Delegate method)
    {
        return this.Invoke(method);
    }

    IAsyncResult Zaldaren.Doubles.Windows.Forms.IControl.BeginInvoke(Delegate method)
    {
        return this.BeginInvoke(method);
    }

    Form? Zaldaren.Doubles.Windows.Forms.IControl.FindForm()
    {
        return this.FindForm();
    }

    #endregion
}
