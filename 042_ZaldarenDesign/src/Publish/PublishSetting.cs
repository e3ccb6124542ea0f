using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Configuration;
using Zaldaren.Design.Properties;
using Zaldaren.Doubles.Xml;
using Zaldaren.Model;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Windows.Forms;
using Zaldaren.Xml;
using Zaldaren.Translation;
using Zaldaren.Player;

namespace Zaldaren.Design.Publish
{
    using Resources = Zaldaren.Design.Properties.Resources;
    /// <summary>
    /// Represents the current project publish settings
    /// </summary>   
    public sealed class PublishSetting
    {
        /// <summary>
        /// Prepended to "publishcompression" to name the compression element; for example "ap_"
        /// gives "ap_publishcompression".
        /// </summary>
        private readonly string prefix = string.Empty;
        /// <summary>
        /// These fields are fallbacks used when no compression option node is loaded. They match
        /// the defaults written by WritePublishCompression: jpeg 100, video 5, audio 56.
        /// </summary>
        private int jpegQuality = 100;
        private int videoQuality = 5;
        private int audioBitrate = 56;
        private readonly XmlDocument xd;
        private bool shouldStreamVideo;
        private bool normalizeAudio;
        private TrackingData trackingData;


        /// <summary>
        /// Gets or sets the tracking data used by the learning management system.
        /// </summary>
        /// <value>The tracking data used by the learning management system.</value>
        public TrackingData TrackingData
        {
            // While LmsData is set, tracking data lives there. Otherwise it lives in the local
            // field, which is not copied across when LmsData is assigned later.
            get
            {
                if (this.LmsData == null)
                {
                    return trackingData;
                }

                return this.LmsData.TrackingData;
            }

            set
            {
                if (this.LmsData != null)
                {
                    this.LmsData.TrackingData = value;
                }
                else
                {
                    this.trackingData = value;
                }
            }
        }

        public ILmsData LmsData
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the passed status used by the learning management system
        /// </summary>
        public LMSPassedStatus PassStatus
        { get; set; }

        /// <summary>
        /// Gets or sets the failed status used by the learning management system
        /// </summary>
        public LMSFailedStatus FailStatus
        { get; set; }


        /// <summary>
        /// Gets or sets the video compression quality. A value between 1 and 9 (inclusive).
        /// </summary>
        /// <value>The video quality.</value>
        public int VideoQuality
        {
            get
            {
                // A stored attribute wins over the field; the field is returned only when the
                // document has no compression option node.
                return GetCompressionSetting("video", videoQuality, XmlConvert.ToInt32);
            }
            set
            {
                if (value < 1 || value > 9)
                {
                    throw new ArgumentOutOfRangeException(Resources.VideoQualityBounds);
                }

                this.videoQuality = value; //Fallback value if not set on load

                // Nothing is written to XML when no document is loaded; the field then holds the
                // only copy.
                SetCompressionAttribute("video", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [should stream video].
        /// </summary>
        /// <value><c>true</c> if [should stream video]; otherwise, <c>false</c>.</value>
        public bool ShouldStreamVideo
        {
            get
            {
                // Stored as bool text such as "True", matching what WritePublishCompression
                // writes. bool.Parse ignores case, and any other text throws FormatException.
                return GetCompressionSetting("adaptiveVideo", shouldStreamVideo, bool.Parse);
            }
            set
            {
                this.shouldStreamVideo = value; //Fallback value if not set on load
                SetCompressionAttribute("adaptiveVideo", value);
            }
        }

        /// <summary>
        /// Gets or sets JPEG encoding quality. A value between 0 and 100 (inclusive).
        /// </summary>
        /// <value>The jpeg quality.</value>
        public int JpegQuality
        {
            get
            {
                return GetCompressionSetting("jpeg", jpegQuality, XmlConvert.ToInt32);
            }
            set
            {
                if (value < 0 || value > 100)
                {
                    throw new ArgumentOutOfRangeException(Resources.JPegQualityBounds);
                }

                this.jpegQuality = value; //Fallback value if not set on load
                SetCompressionAttribute("jpeg", value);
            }
        }

        /// <summary>
        /// Gets or sets the audio bitrate in kbps
        /// </summary>
        /// <value>The audio bitrate.</value>
        public int AudioBitrate
        {
            get
            {
                return GetCompressionSetting("audio", audioBitrate, XmlConvert.ToInt32);
            }
            set
            {
                // Checked before the field is touched, so a rejected bitrate changes neither the
                // fallback nor the XML. Only exact members of AudioQualityBitrates pass.
                if (!IsSupportedBitrate(value))
                {
                    throw new ArgumentOutOfRangeException(Resources.BitrateBounds);
                }

                this.audioBitrate = value; //Fallback value if not set on load
                SetCompressionAttribute("audio", value);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [normalize audio].
        /// </summary>
        /// <value><c>true</c> if [normalize audio]; otherwise, <c>false</c>.</value>
        public bool NormalizeAudio
        {
            get
            {
                // Stored as "1" or "0". Any other integer reads as false, and non-numeric text
                // throws from XmlConvert.ToInt32.
                return GetCompressionSetting("normalizeAudio", normalizeAudio ? 1 : 0, XmlConvert.ToInt32) == 1;
            }
            set 
            {
                this.normalizeAudio = value; //Fallback value if not set on load
                // Written as "1"/"0" text rather than a bool, so the getter's integer parse
                // accepts it.
                SetCompressionAttribute("normalizeAudio", value ? "1" : "0");
            }
        }

        /// <summary>
        /// Gets or sets the format.
        /// </summary>
        /// <value>The format.</value>
        public PublishFormat Format { get; set; }

        /// <summary>
        /// Gets or sets the name of the invariant language target.
        /// </summary>
        /// <value>The name of the invariant language target.</value>
        public string InvariantLanguageTargetName { get; set; }

        /// <summary>
        /// Gets or sets the language for language-variant packages and 
        /// the language of language-invariant elements in a multilingual package.
        /// </summary>
        /// <value>The language.</value>
        public ILanguage Language { get; set; }

        /// <summary>
        /// Gets or sets the languages.
        /// </summary>
        /// <value>The languages.</value>
        public IList<ILanguage> Languages { get; set; }

        /// <summary>
        /// Gets or sets the type of the language output.
        /// </summary>
        /// <value>The type of the language output.</value>
        public LanguageOutputType LanguageOutputType { get; set; }

        public ILanguage PrimaryLanguage
        {
            get;
            set;
        }

        public bool SingleLmsPackage
        {
            get;
            set;
        }

        public bool MobilePlayer
        {
            get;
            set;
        }

        public bool Offline
        { get; set; }


        public int MinItemsToComplete { get; set; } = int.MaxValue;

        string CompressionElementName
        {
            get { return this.prefix + "publishcompression"; }
        }

        /// <summary>
        /// Gets the compression value attribute
        /// </summary>
        /// <value>The Compression Attribute Value.</value>
        public string CompressionValue
        {
            get
            {
                // Falls back to "web" when there is no compression option node.
                return GetCompressionSetting("value", "web", attribValue => attribValue);
            }
        }

        public string LastTargetPrefix
        {
            get
            {
                // Reads the activetargetindexprefix attribute of state/publish from a fresh
                // serialization of the document. Yields an empty string if it is absent or cannot
                // be read; "ap_" applies only when no document is loaded.
                if (this.xd.DocumentElement != null)
                {
                    return PublishSetting.GetAttribValue(ToXml(),
                                                         "state", "publish", "activetargetindexprefix");
                }

                return "ap_";
            }
        }            

        #region Constructors

        /// <summary>
        /// Null or empty XML leaves an empty document. Every getter then returns its fallback and
        /// setters only update fields.
        /// </summary>
        private PublishSetting(string xml, string prefix)
        {
            this.prefix = prefix;

            xd = new XmlDocument();
            if (!string.IsNullOrEmpty(xml))
            {
                //Probably not a sound way to validate existence of xml
                xd.LoadXml(xml);

                // An empty prefix is replaced by the document's last target prefix, which may
                // itself be empty.
                if (string.IsNullOrEmpty(this.prefix))
                {
                    this.prefix = LastTargetPrefix;
                }
            }
        }
        #endregion
        #region Static

        /// <summary>
        /// Determines whether the specified bit rate is supported.
        /// </summary>
        /// <param name="bitRate">The bit rate.</param>
        /// <returns><c>true</c> if a valid encoding bitrate is specified; otherwise, <c>false</c>.</returns>
        public static bool IsSupportedBitrate(int bitRate)
        {
            // Exact membership test; there is no rounding to the nearest supported rate.
            return Array.Exists(Model.PublishCompressionConstants.AudioQualityBitrates, item => item == bitRate);
        }
        #endregion
        #region Compression XML

        /// <summary>
        /// Gets the compression XML.
        /// </summary>
        /// <returns>System.String.</returns>
        public string GetCompressionXml()
        {
            if (this.xd.DocumentElement != null)
            {
                XmlNode xn = this.xd.DocumentElement.SelectSingleNode(CompressionElementName);
                // The compression element may be a child of the root or the root itself. In the
                // second case a root-relative search misses it, so the search starts from the
                // document node.
                if (xn == null && this.xd.DocumentElement.Name == CompressionElementName)
                {
                    xn = this.xd.SelectSingleNode(CompressionElementName);
                }

                if (xn != null)
                {
                    return xn.OuterXml;
                }
            }

            // An empty result means no compression element, so callers can fall through to the
            // next location.
            return string.Empty;
        }

        private static bool HasAttributeNode(XmlNode node, string attribname)
        {
            return node != null && !string.IsNullOrEmpty(attribname) && node.Attributes[attribname] != null;
        }

        /// <summary>
        /// Gets the attrib value.
        /// </summary>
        /// <param name="xml">The XML.</param>
        /// <param name="rootnodename">The rootnodename.</param>
        /// <param name="subnodename">The subnodename.</param>
        /// <param name="attribname">The attribname.</param>
        /// <returns>System.String.</returns>
        private static string GetAttribValue(string xml,
                                                string rootnodename, string subnodename, string attribname)
        {
            string result = string.Empty;
            XmlDocument xd = new XmlDocument();
            try
            {
                //Probably not a sound way to validate existence of xml
                xd.LoadXml(xml);

                // rootnodename may name a child of the document element or the document element
                // itself.
                XmlNode xn = xd.DocumentElement.SelectSingleNode(rootnodename);
                if (xn == null && xd.DocumentElement.Name == rootnodename)
                    xn = xd.DocumentElement;

                if (xn != null)
                {
                    XmlNode child = xn.SelectSingleNode(subnodename);
                    if (HasAttributeNode(child, attribname))
                    {
                        result = child.Attributes[attribname].Value;
                    }
                    child = null;
                    xn = null;
                }
            }
            catch { }
            xd = null;
            return result;
        }

        /// <summary>
        /// Writes the publish compression xml.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="xml">The XML.</param>
        /// <param name="prefix">The target prefix</param>
        public void WritePublishCompression(string xml, IXmlTextWriter writer, string prefix)
        {
            // Used as-is when the XML is empty; adaptiveVideo is then written as "False".
            string value = "web";
            string jpeg = XmlConvert.ToString(100);
            string aud = XmlConvert.ToString(56);
            string vid = XmlConvert.ToString(5);
            string normalizeAudio = "0";
            string adaptiveVideo = false.ToString();

            if (!string.IsNullOrEmpty(xml))
            {
                // The same prefix selects the element to read and names the element written; for
                // example "global_" writes <global_publishcompression><option
                // .../></global_publishcompression>.
                PublishSetting ps = new PublishSetting(xml, prefix);

                value = ps.CompressionValue;
                jpeg = XmlConvert.ToString(ps.JpegQuality);
                aud = XmlConvert.ToString(ps.AudioBitrate);
                vid = XmlConvert.ToString(ps.VideoQuality);
                normalizeAudio = ps.NormalizeAudio ? "1" : "0";
                adaptiveVideo = ps.ShouldStreamVideo.ToString();
            }

            writer.WriteStartElement(prefix + "publishcompression");
            writer.WriteStartElement("option");
            writer.WriteAttributeString("value", value);

            writer.WriteAttributeString("jpeg", jpeg);
            writer.WriteAttributeString("audio", aud);
            writer.WriteAttributeString("video", vid);
            writer.WriteAttributeString("normalizeAudio", normalizeAudio);
            writer.WriteAttributeString("adaptiveVideo", adaptiveVideo);
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Gets the configuration publish compression XML.
        /// </summary>
        /// <param name="xml">The publishsetting.xml.</param>
        /// <param name="prefix">The target prefix</param>
        /// <returns>System.String.</returns>
        /// <exception cref="System.ArgumentNullException">xml</exception>
        public static string GetPublishCompressionXml(string xml, string prefix)
        {
            // Only null throws; an empty string yields an empty document and so an empty result.
            if (xml == null)
                throw new ArgumentNullException(nameof(xml));

            var ps = new PublishSetting(xml, prefix);
            return ps.GetCompressionXml();
        }

        /// <summary>
        /// Froms the XML.
        /// </summary>
        /// <param name="xml">The publishsetting.xml.</param>
        /// <param name="prefix">The prefix of the xml nodes</param>
        /// <returns>PublishSetting.</returns>
        /// <exception cref="System.ArgumentNullException">xml</exception>
        public static PublishSetting FromXml(string xml, string prefix)
        {
            if (xml == null)
                throw new ArgumentNullException(nameof(xml));

            return new PublishSetting(xml, prefix);
        }

        /// <summary>
        /// Outputs the XML.
        /// </summary>
        /// <returns>System.String.</returns>
        public string ToXml()
        {
            return this.xd.OuterXml;
        }

        /// <summary>
        /// Converter exceptions are not caught, so a malformed stored value surfaces to the
        /// property caller.
        /// </summary>
        private T GetCompressionSetting<T>(string attributeName, T defaultValue, Func<string, T> attributeConverter)
        {
            var compressionSettings = GetCompressionSettingsNode();
            if (compressionSettings == null)
            {
                return defaultValue;
            }

            var attribValue = compressionSettings.GetAttribute(attributeName, defaultValue);

            return attributeConverter(attribValue);
        }

        private XmlNode GetCompressionSettingsNode()
        {
            if (this.xd.DocumentElement is null) return null;

            // For example, "ap_publishcompression/option".
            string selectNodePath = this.CompressionElementName + "/option";

            XmlNode ret = this.xd.DocumentElement.SelectSingleNode(selectNodePath);

            // Same fallback as GetCompressionXml for a document whose root is the compression
            // element.
            if (ret is null && this.xd.DocumentElement.Name == this.CompressionElementName)
            {
                ret = this.xd.SelectSingleNode(selectNodePath);
            }

            return ret;
        }

        private void SetCompressionAttribute<T>(string attributeName, T value)
        {
            if (this.xd.DocumentElement is not null)
            {
                this.xd.SetAttribute(this.xd.DocumentElement, this.CompressionElementName + "/option", attributeName, value);
            }
        }
        #endregion

        // See PR# 17306
        internal static string ExtractPublishCompressionXmlFromPublishSettings(string publishSettingsXml, string legacyAudioCompressionPrefix)
        {
            // Check new `global_` location
            string globalXml = GetPublishCompressionXml(publishSettingsXml, BaseTarget.GlobalAudioCompressionPrefix);

            // Lookup order is the global prefix, then the legacy prefix, then the built-in default
            // below. The first non-empty result wins.
            if (!string.IsNullOrEmpty(globalXml))
            {
                return globalXml;
            }

            // Check legacy location
            string legacyXml = GetPublishCompressionXml(publishSettingsXml, legacyAudioCompressionPrefix);

            if (!string.IsNullOrEmpty(legacyXml))
            {
                return legacyXml;
            }

            // Return default
            return "<global_publishcompression><option value=\"web\" jpeg=\"100\" audio=\"48\" video=\"5\" normalizeAudio=\"0\" adaptiveVideo=\"True\" /></global_publishcompression>";
        }

        /// <summary>
        /// Any exception, including null or malformed input, yields an empty string.
        /// </summary>
        internal static string GetAdjustedPublishCompressionXml(string publishCompressionXml, IProject project)
        {
            try
            {
                var doc = publishCompressionXml.XmlAsDocument();
                

                // The player restriction runs first, while "option" is still a direct child of the
                // original root; re-rooting afterwards keeps the result.
                doc = EnforceStreamingVideoClassicPlayerRestriction(doc, project);
                doc = EnsureGlobalCompressionPrefix(doc);

                return doc.OuterXml;
            }
            catch
            {
                // Store the default compression settings. This is the scenario where
                // we're going to use the default publish settings new to this release.
                return string.Empty;
            }
        }

        internal static XmlDocument EnsureGlobalCompressionPrefix(XmlDocument doc)
        {
            // Ensure that the global prefix takes effect
            // See PR: # 18761
            // For some reason there is a disconnect between the XmlDocument here.
            // So create a new one and deep copy the result? sigh
            try
            {
                var retDoc = new XmlDocument();
                // Only the inner XML is copied, so the original root's name and attributes are
                // dropped. The new root always carries the global prefix.
                XmlElement rootElem = retDoc.CreateElement(BaseTarget.GlobalAudioCompressionPrefix + "publishcompression");
                rootElem.InnerXml = doc.DocumentElement.InnerXml;
                retDoc.AppendChild(rootElem);
                return retDoc;
            }
            catch
            {
                // Reached when the input has no document element, for example. The empty
                // document's OuterXml is an empty string.
                return new XmlDocument();
            }
        }
        

        private static XmlDocument EnforceStreamingVideoClassicPlayerRestriction(XmlDocument doc, IProject project)
        {
            // Only the "unified" player keeps adaptiveVideo; every other player type loses it.
            if (project.PlayerData.PlayerType == "unified")
            {
                return doc;
            }
            
            try
            {
                // See PR: # 21080
                // Remove "should stream" attribute if using legacy player
                var optionNode = doc?.DocumentElement?.SelectSingleNode("option");
                XmlAttribute attribute = optionNode?.Attributes?["adaptiveVideo"];
                
                if (attribute is null)
                {
                    return doc;
                }

                // The passed document is changed in place and returned as the same instance.
                optionNode.Attributes.Remove(attribute);
                return doc;

            }
            catch
            {
                return doc;
            }
        }
    }
}
