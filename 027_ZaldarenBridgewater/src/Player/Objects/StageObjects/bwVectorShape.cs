using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Accessibility;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object.Links;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Drawing.Theme;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Stage object for a vector shape that owns its own image and text libraries; both are created
    /// lazily, so either may be null until the first add.
    /// </summary>
    public sealed class bwVectorShape : bwStageObject, bwIAccType, bwIAccessibility, bwIDefaultAction
    {

        #region Declarations

        public const string XML_NODE_NAME = "vectorshape";

        [XmlIgnore]
        [JsonIgnore]
        public List<bwLanguageTextReference> TextReferenceLib { get; set; } = new List<bwLanguageTextReference>();

        private List<bwImageData> m_lImageLib;
        private List<bwTextData> m_lTextLib;

        private eAccType m_eAccType = eAccType.text;

        private string m_strMultipleGroupTitleId = null;
        private string m_strDefaultAction = "";

        private bool? calculateDefaultAction = null;

        private bool m_bUpdateRotation;

        #endregion Declarations

        #region Constructors

        public bwVectorShape()
            : base()
        {
        }

        public bwVectorShape(DrawingTheme drawingTheme)
            : base(drawingTheme)
        {
        }

        public bwVectorShape(string strId, int nXPos, int nYPos, int nWidth, int nHeight, int nDepth, bool bResume = false)
            : base(strId, nXPos, nYPos, nWidth, nHeight, nDepth, bResume)
        {
        }

        #endregion Constructors

        #region Methods

        #region Events

        /// <summary>
        /// Return a boolean indicating if the event is supported on the object.
        /// </summary>
        /// <param name="evt">Event to be checked</param>
        /// <returns>Boolean indicating if event is supported.</returns>
        public override bool IsEventSupported(bwEvent evt)
        {
            bool bSupported = base.IsEventSupported(evt);

            if (!bSupported)
            {
                Type evtType = evt.GetType();

                if (evtType == typeof(bwEvtLinkRelease))
                    bSupported = true;
                else if (evtType == typeof(bwEvtLinkPress))
                    bSupported = true;
                else if (evtType == typeof(bwEvtLinkRollover))
                    bSupported = true;
                else if (evtType == typeof(bwEvtLinkRollout))
                    bSupported = true;
            }
            return bSupported;
        }

        #endregion Events

        #region Data

        #region Images

        private bwImageData AddImage(string strId, string strUrl, string iosUrl, string html5Url, int nWidth, int nHeight, eImageDataType eDataType = eImageDataType.normal)
        {
            // The library stays null until the first image, so ShouldSerializeImageLib can leave
            // the element out for shapes without images.
            if (m_lImageLib == null)
                m_lImageLib = new List<bwImageData>();

            bwImageData oImageData = new bwImageData(strId, strUrl, nWidth, nHeight, eDataType);
            oImageData.Asset = new bwAsset(bwAssetType.Image, null);
            oImageData.FullAsset.ImageType = eDataType;
            oImageData.FullAsset.Url = strUrl;
            oImageData.FullAsset.MobileUrl = iosUrl;
            oImageData.FullAsset.Html5Url = html5Url;
            oImageData.FullAsset.Width = nWidth;
            oImageData.FullAsset.Height = nHeight;

            m_lImageLib.Add(oImageData);

            return oImageData;
        }

        public bwImageData AddImage(PublishedImageMetadata publishedImageMetadata)
        {
            // The Html5Url is passed as both the mobile url and the html5 url, and the metadata
            // Url as the primary url.
            return AddImage(publishedImageMetadata.Url, publishedImageMetadata.Html5Url, publishedImageMetadata.Html5Url, 
                publishedImageMetadata.ImageSize.Width, publishedImageMetadata.ImageSize.Height, publishedImageMetadata.DataType);
        }

        public bwImageData AddImage(string strUrl, string iosUrl, string html5Url, int nWidth, int nHeight, eImageDataType eDataType = eImageDataType.normal)
        {
            //Check for duplicate Urls
            if (m_lImageLib != null)
            {
                // An image whose urls match an existing entry is not added again; the existing
                // entry and its id are returned instead.
                bwImageData matchingImageData = m_lImageLib.Find(item => item.FullAsset.Matches(strUrl, iosUrl, html5Url));

                if (matchingImageData != null)
                {
                    return matchingImageData;
                }
            }

            int i = 1;
            // Picks the lowest free id starting at 1, so removed ids get reused; e.g. with "01"
            // and "03" taken, the new image gets "02".
            while (m_lImageLib != null && m_lImageLib.Find(item => item.Id == EncodeTo2Chars64(i)) != null)
                i++;

            return AddImage(EncodeTo2Chars64(i), strUrl, iosUrl, html5Url, nWidth, nHeight, eDataType);
        }

        #endregion Images

        #region Text

        /// <summary>
        /// Returns the id that will actually be serialized for a link, since duplicates by path or
        /// by variable are collapsed to one entry; null when the link is unknown.
        /// </summary>
        public string GetTextId(string linkId)
        {
            bwTextData textdata = m_lTextLib?.Find(item => item.LinkId == linkId);

            if (textdata != null)
            { 
                if (textdata.VectorText != null)
                {
                    //text data sharing a path is serialized only once, so search the distinct text data for the path
                    bwTextData matchingPathTextData = m_lTextLib.Distinct(new bwTextDataPathComparer()).ToList()
                        .Find(item => item.VectorText != null && item.VectorText.Path == textdata.VectorText.Path);

                    if (matchingPathTextData != null)
                    {
                        return matchingPathTextData.Id;
                    }
                }

                /* Start of fix for WEB CP-13311  (Issue #1484): If a variable text is deleted, the vector shape data contains a reference to the nonexistent data on the outline canvas. */

                if (textdata.VarTextRef != null)
                {
                    //since variable ids don't match others should search for existing instances of the actual variable
                    bwTextData matchingVariableTextData = m_lTextLib.Find(item => item.VarTextRef == textdata.VarTextRef);

                    if (matchingVariableTextData != null)
                    {
                        return matchingVariableTextData.Id;
                    }
                }

                /* End of fix for CP-13311. */

                return textdata.Id;
            }

            return null;
        }

        /// <param name="textId">ID to use for this piece of text</param>
        /// <param name="linkId">LinkId to link this text to in the drawing object</param>
        /// <param name="translationUnitId">The ID of the object to use when pulling saved translations for this text item</param>
        /// <param name="createTextData">The delegate that will be called to create the text</param>
        private bwTextData AddTextData(string textId, string linkId, string translationUnitId, Func<string, string, string, bwTextData> createTextData)
        {
            bwTextData textData = createTextData(textId, linkId, translationUnitId);

            return AddText(textData);
        }

        /// <summary>
        /// Returns the existing entry when the link id is already present, so each link id appears
        /// at most once.
        /// </summary>
        public bwTextData AddTextData(string linkId, string translationUnitId, Func<string, string, string, bwTextData> createTextData)
        {
            if (m_lTextLib != null)
            {
                //Check for duplicate text data 
                bwTextData matchingTextData = m_lTextLib.Find(item => item.LinkId == linkId);

                if (matchingTextData != null)
                {
                    return matchingTextData;
                }
            }

            int i = 1;
            // Same lowest-free-id search as for images, with ids in the base-64 two-character
            // form.
            while (m_lTextLib != null && m_lTextLib.Find(item => item.Id == EncodeTo2Chars64(i)) != null)
                i++;

            return AddTextData(EncodeTo2Chars64(i), linkId, translationUnitId, createTextData);
        }

        /// <summary>
        /// Text with no translation unit of its own, such as the player's own strings.
        /// </summary>
        public bwTextData AddTextData(string linkId)
        {
            return AddTextData(linkId, null, (textId, link, translationUnitId) => new bwTextData(textId, link, translationUnitId));
        }

        /// <summary>
        /// Writes a non-negative value in base 64, most significant digit first; e.g. 65 = 1*64 + 1
        /// gives "11" and 10 gives "A".
        /// </summary>
        private static string EncodeTo64(int value)
        {
            StringBuilder encoding = new StringBuilder();

            string alphabet = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz+/";

            do
            {
                // Prepending each remainder builds the digits from the most significant end; the
                // do-while makes 0 come out as "0" rather than empty.
                encoding.Insert(0, alphabet[value % 64]);
                value /= 64;
            } while (value > 0);

            return encoding.ToString();
        }

        /// <summary>
        /// Left-pads a single digit to two characters, so 1 becomes "01"; values of 4096 and up
        /// give three or more characters.
        /// </summary>
        private static string EncodeTo2Chars64(int value)
        {
            string encoded = EncodeTo64(value);

            if (encoded.Length < 2)
                encoded = "0" + encoded;

            return encoded;
        }

        /// <summary>
        /// Variable text ids are decimal ("01", "02", ...), unlike the base-64 ids of AddTextData;
        /// both forms share the one text library and its id search.
        /// </summary>
        public bwTextData AddVarText(string linkId, Func<string, string, bwTextData> createTextData)
        {
            if (m_lTextLib != null)
            {
                //Check for duplicate text data 
                bwTextData matchingTextData = m_lTextLib.Find(item => item.LinkId == linkId);

                if (matchingTextData != null)
                {
                    return matchingTextData;
                }
            }

            //set the the value to 1
            int i = 1;
            //Find takes a function that returns the first item that matches the conditons
            //in this case the conditions are that the Text list already contains this id
            while (m_lTextLib != null && m_lTextLib.Find(item => item.Id == i.ToString("00")) != null)
                i++;

            //the id is formated - so 1 becomes 01
            //return text data
            return AddText(createTextData(i.ToString("00"), linkId));
        }

        private bwTextData AddText(bwTextData textData)
        {
            if (m_lTextLib == null)
                m_lTextLib = new List<bwTextData>();

            m_lTextLib.Add(textData);

            return textData;
        }

        /// <summary>
        /// Removes only the first entry with the link id and returns it, or null when there is
        /// none.
        /// </summary>
        public bwTextData RemoveText(string linkId)
        {
            if (m_lTextLib != null)
            {
                bwTextData oTD = m_lTextLib.Find(t => (t.LinkId == linkId));
                if (oTD != null)
                {
                    m_lTextLib.Remove(oTD);
                    return oTD;
                }
            }

            return null;
        }

        #endregion Text

        #region Rotation

        /// <summary>
        /// Applies a pending rotation once to the main vector data and to every state's vector
        /// data, then clears the flag.
        /// </summary>
        private void UpdateRotation()
        {
            if (m_bUpdateRotation)
            {
                // The flag is cleared before the adjustments, so a nested read of Rotation during
                // them will not run the update again.
                m_bUpdateRotation = false;
                if (m_oData != null && m_oData.VectorData != null)
                    m_oData.VectorData.AdjustRotation(m_nRotation, RotateXPos, RotateYPos);

                if (m_lStates != null)
                {
                    foreach (bwObjectState oOS in m_lStates)
                    {
                        if (oOS.Data != null && oOS.Data.VectorData != null)
                            oOS.Data.VectorData.AdjustRotation(m_nRotation, m_nRotateXPos, m_nRotateYPos);
                    }
                }
            }
        }

        #endregion Rotation

        #endregion Data

        #endregion Methods

        #region Properties

        /// <summary>
        /// Overrides the base rotation property so that we call AdjustRotation on Vector graphics
        /// after the rotation value has been updated
        /// </summary>
        [XmlAttribute("rotation")]
        public override float Rotation
        {
            // Reading the rotation applies any pending adjustment, so the vector data is brought
            // up to date before serialization reads the value.
            get
            {
                if (m_bUpdateRotation)
                {
                    UpdateRotation();
                }
                return m_nRotation;
            }
            set
            {
                // Setting the same value again leaves the flag unset and does no further
                // adjustment.
                if (value != m_nRotation)
                {
                    m_nRotation = value;
                    m_bUpdateRotation = true;
                }
            }
        }

        /// <summary>
        /// Accessibility type.
        /// </summary>
        [XmlAttribute("acctype")]
        public eAccType AccType
        {
            get
            {
                return m_eAccType;
            }
            set
            {
                m_eAccType = value;
            }
        }

        [XmlAttribute("cliptobounds"),
         JsonProperty("cliptobounds")]
        public bool ClipToBounds { get; set; }

        [XmlAttribute("defaultaction")]
        public string DefaultAction
        {
            get
            {
                return m_strDefaultAction;
            }
            set
            {
                m_strDefaultAction = value;
            }
        }

        [XmlIgnore]
        [JsonIgnore]
        public bool CalculateDefaultAction
        {
            get
            {
                // When never set, this defaults to true.
                return calculateDefaultAction ?? true;
            }
            set
            {
                calculateDefaultAction = value;
            }
        }

        #region Data

        public bool ShouldSerializeImageLib()
        {
            return ((m_lImageLib != null) && (m_lImageLib.Count > 0));
        }

        [XmlArray("imagelib"),
         XmlArrayItem(typeof(bwImageData), ElementName = "imagedata")]
        [JsonProperty(PropertyName = "imagelib")]
        public List<bwImageData> ImageLib
        {
            get { return m_lImageLib; }
            set { m_lImageLib = value; }
        }

        /// <summary>
        /// override serialization of the data.  We need to adjust the vector bounds to the text first.
        /// </summary>
        public override bool ShouldSerializeData()
        {
            if (m_lTextLib != null)
            {
                foreach (var textDataItem in TextLib)
                {
                    if (Data != null && Data.VectorData != null && textDataItem.VectorText != null)
                    {
                        Data.VectorData.AdjustBounds(textDataItem.VectorText);
                    }
                }
            }

            return base.ShouldSerializeData();
        }

        public bool ShouldSerializeTextLib()
        {
            if (m_lTextLib != null)
            {
                //Duplicate text data elements based on their path are left out by the TextLib getter
                //The path will be unqiue
                return m_lTextLib.Count > 0;
            }

            return false;
        }

        [XmlArray("textlib"),
         XmlArrayItem(typeof(bwTextData), ElementName = "textdata")]
        public List<bwTextData> TextLib
        {
            get { return m_lTextLib?.Distinct(new bwTextDataPathComparer()).ToList(); }
            set { m_lTextLib = value; }
        }

        public void AddTextReference(bwLanguageTextReference languageTextRef)
        {
            TextReferenceLib.Add(languageTextRef);
        }

        public bwLanguageTextReference GetTextReference(string tableId, string stringId)
        {
           return TextReferenceLib.FirstOrDefault(tr => tr.TableId == tableId && tr.StringId == stringId);
        }

        #endregion Data

        #region Base Overrides

        /// <summary>
        /// Add this object as an asset to the slide map.
        /// </summary>
        /// <param name="slideRef">Slide ref to associate the asset with.</param>
        public override void AddSlideMapAsset(bwSlideMapRef slideRef)
        {
            base.AddSlideMapAsset(slideRef);

            // Images are registered with the slide map along with the shape, so their assets go
            // with the slide.
            if (ImageLib != null)
            {
                foreach (var image in ImageLib)
                {
                    image.AddSlideMapAsset(slideRef);
                }
            }
        }

        #endregion Base Overrides

        [XmlAttribute("multiplegrouptitleid"),
         JsonProperty("multiplegrouptitleid")]
        public string MultipleGroupTitleId
        {
            get => m_strMultipleGroupTitleId;
            set => m_strMultipleGroupTitleId = value;
        }

        #endregion Properties
    }
}
