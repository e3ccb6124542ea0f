/*
 * Loads an XML import log and turns its entries into readable sentences, sorted into five public
 * lists. The constructor creates the empty lists, stores the path and calls LoadLines. LoadLines
 * walks the root's Slides/Slide elements, then Themes/Theme elements with their slide master and
 * layouts, then every ImportError element anywhere in the document. LoadShapes turns each shape
 * into a line according to its SupportLevel attribute, and GetInternalErrors folds the
 * InternalError children of a slide, master, layout or shape into one combined line. All parsing
 * happens during construction, so load and parse exceptions surface from the constructor.
 */
namespace ElbeLia.Import.PowerPoint
{
    using Zaldaren.Windows.Forms;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Text;
    using System.Xml;

    /// <summary>
    /// Reads a log file produced during a PowerPoint import and formats
    /// it into lines that can be read in a user interface.
    /// </summary>
    public sealed class PowerPointImportLogViewer
    {
        private string LogFileLocation
        {
            get; set;
        }

        /// <summary>
        /// Lines indicating shapes that were imported but have properties that are not supported.
        /// </summary>
        public List<string> NativeSupportLines
        {
            get; private set;
        }

        /// <summary>
        /// Lines indicating features that were not able to be imported.
        /// </summary>
        public List<string> ImportLines
        {
            get; private set;
        }

        /// <summary>
        /// Lines indicating features that were imported as images.
        /// </summary>
        public List<string> ImageLines
        {
            get; private set;
        }

        /// <summary>
        /// Lines indicating features that were not supported.
        /// </summary>
        public List<string> NotSupportedLines
        {
            get; private set;
        }

        /// <summary>
        /// Lines where internal errors occurred.
        /// </summary>
        public List<string> InternalErrorLines
        {
            get; private set;
        }

        /// <summary>
        /// Creates a new PowerPoint import log viewer with the specified log file location.
        /// </summary>
        /// <param name="logFileLocation">The location where the log file is found.</param>
        public PowerPointImportLogViewer(string logFileLocation)
        {
            // The lists must exist before LoadLines runs, because every loader appends to them.
            NativeSupportLines = new List<string>();
            ImageLines = new List<string>();
            NotSupportedLines = new List<string>();
            InternalErrorLines = new List<string>();
            ImportLines = new List<string>();

            LogFileLocation = logFileLocation;
            LoadLines();
        }

        private void LoadLines()
        {
            XmlDocument xmlDocument = new XmlDocument();
            // Load throws if the file is missing or is not well-formed XML; nothing here catches
            // it.
            xmlDocument.Load(LogFileLocation);
            XmlElement documentElement = xmlDocument.DocumentElement;

            // A bare element name matches only direct children of the root; if there is no Slides
            // section, slide processing is skipped.
            XmlNode slidesNode = documentElement.SelectSingleNode("Slides");

            if (slidesNode != null)
            {
                foreach (XmlNode slideNode in slidesNode.SelectNodes("Slide"))
                {
                    // Only the number goes into the label, so Number="3" gives "Slide 3" as the
                    // location used in every message for that slide.
                    int slideNumber = XmlParser.ParseAttributeAsInt(slideNode, "Number");
                    XmlParser.ParseAttributeAsString(slideNode, "Name");

                    LoadShapes(slideNode, "Slide " + slideNumber);
                }
            }

            XmlNode themesNode = documentElement.SelectSingleNode("Themes");

            if (themesNode != null)
            {
                foreach (XmlNode themeNode in themesNode.SelectNodes("Theme"))
                {
                    LoadTheme(themeNode);
                }
            }

            // The "//" path searches the whole document, so ImportError elements nested inside
            // slides or themes are found too; if there are none, the loop does not run.
            XmlNodeList importNodes = documentElement.SelectNodes("//ImportError");
            if (importNodes != null)
            {
                foreach (XmlNode importNode in importNodes)
                {
                    LoadImport(importNode);
                }
            }
        }

        private void LoadImport(XmlNode importNode)
        {
            var source = XmlParser.ParseAttributeAsString(importNode, "application");
            var projectType = XmlParser.ParseAttributeAsString(importNode, "projectType");
            var result = XmlParser.ParseAttributeAsString(importNode, "result");
            // The article depends on the project type's ending: "Presentation" gives "An Excel
            // Presentation failed to import.", while "Workbook" gives "A Excel Workbook failed to
            // import.".
            var message = string.Format(
                "{0} {1} {2} failed to import.",
                (projectType.EndsWith("ion", StringComparison.Ordinal) ? "An" : "A"),
                source, projectType);

            // Only these two result values add a second sentence; any other value leaves just the
            // "failed to import" sentence.
            if (result == "notInstalled")
            {
                message += string.Format(" {0} is not installed on this system.", source);
            }
            else if (result == "notCompatible")
            {
                message += string.Format(" The version of {0} installed is not compatible with the {1} in this project.", source, projectType);
            }

            ImportLines.Add(message);
        }

        private void LoadTheme(XmlNode themeNode)
        {
            int designID = XmlParser.ParseAttributeAsInt(themeNode, "DesignID");

            // Each Theme is expected to contain a SlideMaster child; without one, the next call
            // receives null and throws.
            XmlNode slideMasterNode = themeNode.SelectSingleNode("SlideMaster");

            // Locations are labelled by design ID, so DesignID="2" with a Layout whose
            // PowerPointID="5" gives "the Master Slide of Design 2" and "Layout 5 of Design 2".
            LoadShapes(slideMasterNode, "the Master Slide of Design " + designID);
            foreach (XmlNode childNode in slideMasterNode.SelectNodes("Layout"))
            {
                int layoutID = XmlParser.ParseAttributeAsInt(childNode, "PowerPointID");
                LoadShapes(childNode, "Layout " + layoutID + " of Design " + designID);
            }
        }

        private void LoadShapes(XmlNode slideNode, string slideName)
        {
            // Errors recorded on the container itself are collected before those of its shapes.
            GetInternalErrors(slideNode);
            foreach (XmlNode shape in slideNode.SelectNodes("Shape"))
            {
                XmlParser.ParseAttributeAsString(shape, "Name");
                string pptType = XmlParser.ParseAttributeAsString(shape, "PowerPointType");

                // Shapes without a PowerPointType are skipped entirely, including any internal
                // errors recorded under them.
                if (!string.IsNullOrEmpty(pptType))
                {
                    // Enum.Parse is case-sensitive and throws if the text is not an
                    // ImportSupportLevel member name. Levels without a case below, such as Native,
                    // produce no line.
                    ImportSupportLevel supportLevel = (ImportSupportLevel)Enum.Parse(typeof(ImportSupportLevel), XmlParser.ParseAttributeAsString(shape, "SupportLevel"));

                    switch (supportLevel)
                    {
                        case ImportSupportLevel.NativePartial:
                            {
                                XmlNodeList exceptions = shape.SelectNodes("Exception");
                                StringBuilder builder = new StringBuilder();
                                foreach (XmlNode exNode in exceptions)
                                {
                                    // Each Exception element holds an ExceptionCode member name,
                                    // which is parsed back and replaced by its description.
                                    ExceptionCode exCode = (ExceptionCode)Enum.Parse(typeof(ExceptionCode), exNode.InnerText);
                                    builder.Append(Zaldaren.Windows.Forms.Common.DescriptionOfEnum(exCode) + ", ");
                                }

                                // A NativePartial shape with no Exception children adds no line.
                                if (builder.Length > 0)
                                {
                                    // The last two characters drop the trailing ", ", so two
                                    // descriptions A and B read "A, B".
                                    var message = string.Format(
                                        CultureInfo.InvariantCulture,
                                        "On {0}, a shape of type '{1}' was imported but the following properties are not supported: {2}",
                                        slideName,
                                        pptType,
                                        builder.ToString(0, builder.Length - 2));

                                    NativeSupportLines.Add(message);
                                }
                            }

                            break;
                        case ImportSupportLevel.NonNativeImage:
                            string lineMessageImage = string.Format(CultureInfo.InvariantCulture, "On {0}, a shape of type '{1}' was converted to an image during import.", slideName, pptType);
                            ImageLines.Add(lineMessageImage);
                            break;
                        case ImportSupportLevel.Unsupported:
                            {
                                string lineMessageNotSupported = string.Format(CultureInfo.InvariantCulture, "On {0}, a shape of type '{1}' was not imported.", slideName, pptType);
                                NotSupportedLines.Add(lineMessageNotSupported);
                                break;
                            }
                    }

                    // A shape's own internal errors are added after its support-level line.
                    GetInternalErrors(shape);
                }
            }
        }

        private void GetInternalErrors(XmlNode parentNode)
        {
            XmlNodeList internalErrors = parentNode.SelectNodes("InternalError");
            StringBuilder builder = new StringBuilder();
            foreach (XmlNode internalError in internalErrors)
            {
                // Each InternalError must have Position, Message and StackTrace children; a
                // missing one makes SelectSingleNode return null and this line throws.
                string position = internalError.SelectSingleNode("Position").InnerText;
                string message = internalError.SelectSingleNode("Message").InnerText;
                string stackTrace = internalError.SelectSingleNode("StackTrace").InnerText;
                // Nothing separates the message from the stack trace, so position 3, message "x"
                // and trace T give At 3 "x"T.
                string line = "At " + position + " " + message + stackTrace;
                builder.Append(line + ", ");
            }

            // All errors of one node become a single entry: three InternalError elements yield one
            // line listing three items joined by ", ".
            if (builder.Length > 0)
            {
                var message = string.Format(
                    CultureInfo.InvariantCulture,
                    "Internal errors occurred while processing this presentation. The errors were: {0}",
                    builder.ToString(0, builder.Length - 2));

                InternalErrorLines.Add(message);
            }
        }
    }
}
