/*
 * Builds an XML document of publish settings in memory, indented with one tab per level, and
 * exposes it as text through PublishString. The instance calls expect an order. WriteHeader opens
 * the document and a root "state" element that binds prefix p to "urn:proj". WritePublishSettings
 * and the per-target Write…TargetSettings methods then append child elements.
 * WriteFooterAndCloseXml closes the root, flushes and closes the writer. The static helpers take
 * any IXmlTextWriter, so callers can add their own elements through the XmlWriter property until
 * the footer is written. Disposing releases the StringWriter.
 */
using System.Globalization;
using System.Xml;

using Zaldaren.Doubles;
using Zaldaren.Doubles.Xml;
using Zaldaren.Text;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using static Zaldaren.Windows.Forms.Instances;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Xml;
using Publishing = Zaldaren.Windows.Forms.Publishing;

using PublishingBaseTarget = Zaldaren.Windows.Forms.Publishing.BaseTarget;
using System;
using System.Collections.Generic;
using System.IO;


namespace Zaldaren.Design.Publish;

public sealed class PublishSettingsWriter : DisposableBase, IPublishSettingsWriter
{
    public PublishSettingsWriter()
    {
        this.writer = new StringWriter();

        // PublishString returns exactly what this writer produces, so changing these formatting
        // settings changes the stored settings text.
        this.xmlWriter = new XmlTextWriterWrapper(this.writer)
        {
            Indentation = 1,
            IndentChar = '\t',
            Formatting = Formatting.Indented
        };
    }

    #region Constants

    /// <summary>
    /// These are the element names for the per-target option elements that
    /// WriteTargetOptionsElement writes; VideoTargetName is used by WriteVideoData. The presenter
    /// elements use their own literal names ending in "Props".
    /// </summary>
    private const string AoTargetName = "AOTarget";
    private const string CdTargetName = "CDTarget";
    private const string LmsTargetName = "LMSTarget";
    private const string WebTargetName = "WebTarget";
    private const string WordTargetName = "WordTarget";
    private const string VideoTargetName = "VideoTarget";
    private const string PropertiesName = "Props";

    #endregion Constants

    #region IPublishSettingsWriter Members

    public string PublishString
    {
        get
        {
            this.CheckDisposed();

            // This can be read at any time, but the XML writer only flushes in
            // WriteFooterAndCloseXml, so earlier reads may lack buffered output and closing tags.
            return this.writer.ToString();
        }
    }

    public IXmlTextWriter XmlWriter
    {
        get
        {
            this.CheckDisposed();

            // After the footer this returns null instead of the closed writer, so callers must
            // check for null before writing extra elements.
            if (this.footerWritten)
                return null;

            return this.xmlWriter;
        }
    }

    public void WriteHeader()
    {
        this.CheckDisposed();

        this.xmlWriter.WriteStartDocument();
        this.xmlWriter.WriteStartElement("state");
        // Declaring p on the root means every later attribute written with namespace "urn:proj"
        // comes out as p:name, without a new declaration on each element.
        this.xmlWriter.WriteAttributeString("xmlns", "p", null, "urn:proj");

        this.headerWritten = true;
    }

    public void WritePublishSettings(int activeTargetIndex, string activeTargetPrefix, string directory)
    {
        this.CheckDisposed();

        this.xmlWriter.WriteStartElement("publish");
        // XmlConvert formats numbers independent of culture; for example, 3 is written as "3".
        this.xmlWriter.WriteAttributeString("activetargetindex", XmlConvert.ToString(activeTargetIndex));

        // This attribute is left out entirely when the prefix is null or empty.
        if (!string.IsNullOrEmpty(activeTargetPrefix))
            this.xmlWriter.WriteAttributeString("activetargetindexprefix", activeTargetPrefix);

        this.xmlWriter.WriteAttributeString("directory", "urn:proj", directory);
        this.xmlWriter.WriteEndElement();
    }

    public void WriteAoTargetSettings(int reporting, int minimumViewCount, string presenterId, PublishFormat format, bool publishIos, bool allowOfflineViewing, TrackingData trackingData)
    {
        // The AO target always writes an empty url, user, password and manual folder, false for
        // savePassword and manual, and 0 for resume reporting; only reporting, view count and
        // tracking data vary. The elements come in this order: ao, then the presenter element,
        // then the AOTarget options.
        PublishSettingsWriter.WriteAoReportingOptionsElement(this.xmlWriter, reporting, minimumViewCount, string.Empty, string.Empty, string.Empty, false, false, string.Empty, 0, trackingData);
        PublishSettingsWriter.WritePresenterElement(this.xmlWriter, "AOTargetProps", presenterId);
        PublishSettingsWriter.WriteTargetOptionsElement(this.xmlWriter, AoTargetName, format, publishIos, allowOfflineViewing);
    }

    public void WriteCdTargetSettings(string presenterId, PublishFormat format, bool publishIos, bool allowOfflineViewing)
    {
        PublishSettingsWriter.WritePresenterElement(this.xmlWriter, "CDTargetProps", presenterId);
        PublishSettingsWriter.WriteTargetOptionsElement(this.xmlWriter, CdTargetName, format, publishIos, allowOfflineViewing);
    }

    public void WriteLmsTargetSettings(string presenterId, PublishFormat format, bool publishIos, bool allowOfflineViewing, ILmsData lmsData)
    {
        PublishSettingsWriter.WritePresenterElement(this.xmlWriter, "LMSTargetProps", presenterId);
        PublishSettingsWriter.WriteTargetOptionsElement(this.xmlWriter, LmsTargetName, format, publishIos, allowOfflineViewing);
        // The LMS data is written after the target options, as a raw copy of its own XML.
        PublishSettingsWriter.WriteLmsData(this.xmlWriter, lmsData);
    }

    public void WriteWebTargetSettings(string presenterId, PublishFormat format, bool publishIos, bool allowOfflineViewing)
    {
        PublishSettingsWriter.WritePresenterElement(this.xmlWriter, "WebTargetProps", presenterId);
        PublishSettingsWriter.WriteTargetOptionsElement(this.xmlWriter, WebTargetName, format, publishIos, allowOfflineViewing);
    }

    /// <summary>
    /// The Word target writes only the presenter element, so nothing is written when presenterId is
    /// null or empty.
    /// </summary>
    public void WriteWordTargetSettings(string presenterId)
    {
        PublishSettingsWriter.WritePresenterElement(this.xmlWriter, "WordTargetProps", presenterId);
    }

    public static void WriteLmsData(IXmlTextWriter xmlWriter, ILmsData lmsData)
    {
        var lmsXml = new XmlDocument();
        // LoadLaod parses the text (LoadXml throws XmlException on malformed input), and only the
        // root element's OuterXml is written raw. This drops any XML declaration so the fragment
        // can sit inside the state element; WriteRaw does no escaping.
        lmsXml.LoadXml(lmsData.ToXml());

        xmlWriter.WriteRaw(lmsXml.DocumentElement!.OuterXml);
    }

    public static void WriteReachThreeSixtyData(IXmlTextWriter xmlWriter, Publish.ReachThreeSixty.ReachData reachData)
    {
        var reachXml = new XmlDocument();
        reachXml.LoadXml(reachData.ToXml());

        xmlWriter.WriteRaw(reachXml.DocumentElement!.OuterXml);
    }

    public static void WriteVideoData(IXmlTextWriter xmlWriter, int dimensions, int videoQuality, int audioQuality,
       bool isNormalized, bool isNextButtonHonored)
    {
        xmlWriter.WriteStartElement(VideoTargetName);
        // These attributes use culture-dependent ToString, so the booleans come out as "True" or
        // "False", not the 1 and 0 the other elements use.
        xmlWriter.WriteAttributeString("dimensions", dimensions.ToString());
        xmlWriter.WriteAttributeString("videoQuality", videoQuality.ToString());
        xmlWriter.WriteAttributeString("audioQuality", audioQuality.ToString());
        xmlWriter.WriteAttributeString("isNormalized", isNormalized.ToString());
        xmlWriter.WriteAttributeString("isNextButtonHonored", isNextButtonHonored.ToString());
        xmlWriter.WriteEndElement();
    }

    public static void WriteFtpData(IXmlTextWriter xmlWriter, string server, int port, bool anonymous, string email,
       string userName, string password, string directory, Guid uuid)
    {
        xmlWriter.WriteStartElement("ftp");
        xmlWriter.WriteAttributeString("server", server);
        xmlWriter.WriteAttributeString("port", XmlConvert.ToString(port));
        xmlWriter.WriteAttributeString("anonymous", anonymous ? "1" : "0");
        xmlWriter.WriteAttributeString("email", email);
        xmlWriter.WriteAttributeString("username", userName);
        // The password is passed through Base64.Encode before it is written, and directory takes
        // the p prefix.
        xmlWriter.WriteAttributeString("password", Base64.Encode(password));
        xmlWriter.WriteAttributeString("directory", "urn:proj", directory);
        xmlWriter.WriteAttributeString("uuid", XmlConvert.ToString(uuid));
        xmlWriter.WriteEndElement();
    }

    public static void WriteAoReportingOptionsElement(IXmlTextWriter xmlWriter, int reporting,
       int minimumViewCount, string url, string user, string password, bool savePassword, bool manual, string manualUploadFolder, int resumeReporting, TrackingData trackingData)
    {
        xmlWriter.WriteStartElement("ao");
        xmlWriter.WriteAttributeString("reporting", Convert.ToString(reporting));
        xmlWriter.WriteAttributeString("minviewcount", Convert.ToString(minimumViewCount));
        xmlWriter.WriteAttributeString("url", url);
        xmlWriter.WriteAttributeString("user", user);
        // The password is written only when savePassword is true; otherwise pwd is an empty
        // attribute and savepwd is "0".
        xmlWriter.WriteAttributeString("pwd", savePassword ? Base64.Encode(password) : string.Empty);
        xmlWriter.WriteAttributeString("savepwd", savePassword ? "1" : "0");
        xmlWriter.WriteAttributeString("manual", manual ? "1" : "0");
        xmlWriter.WriteAttributeString("manualfolder", manualUploadFolder);
        // The uuid comes from the environment settings, not from a parameter, so every ao element
        // carries the same machine value.
        xmlWriter.WriteAttributeString("uuid", XmlConvert.ToString(Zaldaren.Windows.Forms.Instances.EnvironmentSettings.UUID));
        xmlWriter.WriteAttributeString("resumereporting", Convert.ToString(resumeReporting));
        xmlWriter.WriteAttributeString("trackingmode", Convert.ToString(trackingData.TrackingMode));
        // Only the slides-viewed count is formatted with the invariant culture; the other numbers
        // here go through Convert.ToString with the current culture.
        xmlWriter.WriteAttributeString("slidesviewed", Convert.ToString(trackingData.SlidesViewedCount, CultureInfo.InvariantCulture));
        xmlWriter.WriteAttributeString("quizslideid", trackingData.QuizSlideId);
        xmlWriter.WriteEndElement();
    }

    public static void WritePresenterElement(IXmlTextWriter xmlWriter, string nodeName, string presenterId)
    {
        // A null or empty presenterId writes no element at all, not an empty one.
        if (string.IsNullOrEmpty(presenterId))
            return;

        xmlWriter.WriteStartElement(nodeName);
        xmlWriter.WriteAttributeString("presenter", "urn:proj", presenterId);
        xmlWriter.WriteEndElement();
    }

    public static void WriteTargetOptionsElement(IXmlTextWriter xmlWriter, string elementName, PublishFormat format, bool publishIos, bool allowOfflineViewing)
    {
        xmlWriter.WriteStartElement(elementName);
        // format is written as its ToString text, and the booleans are written as 1 or 0; all
        // three attributes take the p prefix.
        xmlWriter.WriteAttributeString("format", "urn:proj", format.ToString());
        xmlWriter.WriteAttributeString("ios", "urn:proj", publishIos ? "1" : "0");
        xmlWriter.WriteAttributeString("offline", "urn:proj", allowOfflineViewing ? "1" : "0");
        xmlWriter.WriteEndElement();
    }

    public static void WritePublishScopeElement(IXmlTextWriter xmlWriter, string elementName, string publishScope, Guid targetGuid)
    {
        xmlWriter.WriteStartElement(elementName);
        xmlWriter.WriteAttributeString("scope", publishScope);
        xmlWriter.WriteAttributeString("guid", XmlConvert.ToString(targetGuid));
        xmlWriter.WriteEndElement();
    }

    public static void WriteLanguageOptionsElement(IXmlTextWriter xmlWriter, string elementName, IEnumerable<(ILanguage Language, bool Selected)> cultureInfos, bool singleOutput)
    {
        xmlWriter.WriteStartElement(elementName);
        // primaryLanguage is always written as an empty string here.
        xmlWriter.WriteAttributeString("primaryLanguage", "urn:proj", string.Empty);
        xmlWriter.WriteAttributeString("singleOutput", "urn:proj", singleOutput ? "1" : "0");

        foreach ((var language, var selected) in cultureInfos)
        {
            // Each language becomes a child element named after language.Name, for example one
            // selected and one unselected language give two children with selected "1" and "0".
            // Duplicate names produce duplicate elements.
            xmlWriter.WriteStartElement(language.Name);
            xmlWriter.WriteAttributeString("selected", selected ? "1" : "0");
            xmlWriter.WriteEndElement();
        }

        xmlWriter.WriteEndElement();
    }

    public void WriteFooterAndCloseXml()
    {
        this.CheckDisposed();

        // This closes the root state element opened by WriteHeader, so it needs WriteHeader to
        // have run and every nested element to be closed first.
        this.xmlWriter.WriteEndElement();
        this.xmlWriter.WriteEndDocument();
        this.xmlWriter.Flush();
        this.xmlWriter.Close();

        // Once this flag is set, the XmlWriter property returns null.
        this.footerWritten = true;
    }

    #endregion IPublishSettingsWriter Members

    #region DisposableBase Members

    /// <summary>
    /// Only the StringWriter is released here.
    /// </summary>
    protected override void DisposeManagedResources() => this.writer.Dispose();

    protected override void DisposeUnmanagedResources()
    {
    }

    #endregion DisposableBase Members

    #region Data

    private readonly StringWriter writer;
    private readonly IXmlTextWriter xmlWriter;
    private bool footerWritten;
    private bool headerWritten;

    #endregion Data
}
