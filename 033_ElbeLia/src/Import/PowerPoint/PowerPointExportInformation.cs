namespace ElbeLia.Import.PowerPoint
{
    using ElbeLia.Import.PowerPoint.ObjectModel;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.IO;
    using System.Xml;

    /// <summary>
    /// Represents information about an exported PowerPoint thumbnail that can be consumed by Zaldaren.
    /// </summary>
    public sealed class PowerPointExportInformation
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PowerPointExportInformation"/> class.
        /// </summary>
        /// <param name="xmlFile">The thumbnail xml file.</param>
        /// <param name="outputFolder">The output folder.</param>
        public PowerPointExportInformation(string xmlFile, string outputFolder)
        {
            // Parsing of xmlFile is done immediately inside the constructor, so a missing or
            // malformed file throws here rather than on later use.
            this.XmlFile = xmlFile;
            this.OutputFolder = outputFolder;

            var xmlDocument = new XmlDocument();
            xmlDocument.Load(xmlFile);

            var documentElement = xmlDocument.DocumentElement;
            // Height is read before Width, but the Size constructor takes width first.
            var height = XmlParser.ParseChildNodeAsInt(documentElement, "Height");
            var width = XmlParser.ParseChildNodeAsInt(documentElement, "Width");

            this.PresentationSize = new Size(width, height);
            this.GenerateThumbnailFileList(documentElement);
            this.GenerateThumbnailTitleList(documentElement);
        }

        /// <summary>
        /// Gets the output folder.
        /// </summary>
        /// <value>
        /// The output folder.
        /// </value>
        public string OutputFolder { get; private set; }

        /// <summary>
        /// Gets the path to the XML file containing thumbnail information.
        /// </summary>
        public string XmlFile { get; private set; }

        /// <summary>
        /// Gets a System.Drawing.Size object that represents the size of this presentation.
        /// </summary>
        public Size PresentationSize { get; private set; }

        /// <summary>
        /// Gets a list of thumbnail files of this presentation.
        /// </summary>
        public List<string> ThumbnailFiles { get; private set; }

        /// <summary>
        /// Gets a list of the titles of thumbnails in this presentation.
        /// </summary>
        public List<string> ThumbnailTitles { get; private set; }

        /// <summary>
        /// Generates the thumbnail file list.
        /// </summary>
        /// <param name="documentElement">The document element.</param>
        private void GenerateThumbnailFileList(XmlElement documentElement)
        {
            // The "descendant" axis collects Thumbnail elements at any depth, in document order.
            // That order becomes the list order.
            var thumbNodes = documentElement.SelectNodes("descendant::Thumbnail");
            var thumbnailFiles = new List<string>();
            foreach (XmlNode thumbNode in thumbNodes)
            {
                var thumbNail = thumbNode.InnerText;
                // Thumbnail paths are resolved against the XML file's own folder, not
                // OutputFolder. The two are the same only when the XML file sits in that folder.
                var fullPath = Path.Combine(Path.GetDirectoryName(this.XmlFile), thumbNail);
                thumbnailFiles.Add(fullPath);
            }

            this.ThumbnailFiles = thumbnailFiles;
        }

        /// <summary>
        /// Generates the thumbnail title list.
        /// </summary>
        /// <param name="documentElement">The document element.</param>
        private void GenerateThumbnailTitleList(XmlElement documentElement)
        {
            // Titles are collected independently of thumbnails, so the two lists match by index
            // only if the XML has one SlideTitle per Thumbnail in the same order.
            var slideTitleNodes = documentElement.SelectNodes("descendant::SlideTitle");
            var thumbnailTitles = new List<string>();
            foreach (XmlNode slideTitleNode in slideTitleNodes)
            {
                var slideTitle = StringEscaper.EscapeText(slideTitleNode.InnerText);

                thumbnailTitles.Add(slideTitle);
            }

            this.ThumbnailTitles = thumbnailTitles;
        }
    }
}
