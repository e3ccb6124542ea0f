/*
 * Writes the XML import log read by PowerPointImportLogViewer, through one static XmlTextWriter
 * shared by every method. Open must be called first and Close last; Close ends the Presentation
 * root and releases the writer. The Start and End methods must be paired in nesting order (Themes,
 * Theme, SlideMaster, Layout, and Slides, Slide, Shape), because each End method closes whichever
 * element is innermost. LogSupportLevel writes attributes onto the open element, so it belongs
 * immediately after LogShapeStart. HasExceptionOccured is reset by Open and set by any non-native
 * support level, import exception or internal error.
 */
using System;
using System.Globalization;
using System.Text;
using System.Xml;

namespace ElbeLia.Import.PowerPoint
{
    /// <summary>
    /// Contains methods that log native PowerPoint support information.
    /// </summary>
    public static class PowerPointImportLogger
    {
        private static XmlTextWriter xmlTextWriter;

        /// <summary>
        /// Gets a value indicating whether an unsupported feature has occured.
        /// </summary>
        public static bool HasExceptionOccured
        {
            get; private set;
        }

        /// <summary>
        /// Opens a new log file at the specified location.
        /// </summary>
        /// <param name="logFileLocation">The location of the log file.</param>
        public static void Open(string logFileLocation)
        {
            // The XmlTextWriter constructor creates the file at this path, or overwrites it if it
            // exists.
            xmlTextWriter = new XmlTextWriter(logFileLocation, Encoding.UTF8);
            xmlTextWriter.WriteStartDocument();
            xmlTextWriter.WriteStartElement("Presentation");

            // The flag is reset per log, so it reflects only the current import.
            HasExceptionOccured = false;
        }

        public static void Close()
        {
            // Calling Close when no log is open does nothing; after Close the writer is null, so
            // any other logging call throws until Open is called again.
            if (xmlTextWriter != null)
            {
                xmlTextWriter.WriteEndElement();
                // WriteEndDocument also closes any elements still open, so an unmatched Start call
                // still leaves a well-formed file.
                xmlTextWriter.WriteEndDocument();
                xmlTextWriter.Close();
                xmlTextWriter = null;
            }
        }

        public static void LogThemesStart()
        {
            xmlTextWriter.WriteStartElement("Themes");
        }

        public static void LogThemesEnd()
        {
            xmlTextWriter.WriteEndElement();
        }

        public static void LogThemeStart(int pptDesignId)
        {
            xmlTextWriter.WriteStartElement("Theme");
            xmlTextWriter.WriteAttributeString("DesignID", pptDesignId.ToString(CultureInfo.InvariantCulture));
        }

        public static void LogThemeEnd()
        {
            xmlTextWriter.WriteEndElement();
        }

        public static void LogSlideMasterStart(Guid slideGuid)
        {
            xmlTextWriter.WriteStartElement("SlideMaster");
            xmlTextWriter.WriteAttributeString("GUID", slideGuid.ToString());
        }

        public static void LogSlideMasterEnd()
        {
            xmlTextWriter.WriteEndElement();
        }

        public static void LogLayoutStart(int powerPointId, Guid slideGuid)
        {
            xmlTextWriter.WriteStartElement("Layout");
            xmlTextWriter.WriteAttributeString("PowerPointID", powerPointId.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("GUID", slideGuid.ToString());
        }

        public static void LogLayoutEnd()
        {
            xmlTextWriter.WriteEndElement();
        }

        public static void LogSlidesStart()
        {
            xmlTextWriter.WriteStartElement("Slides");
        }

        public static void LogSlidesEnd()
        {
            xmlTextWriter.WriteEndElement();
        }

        public static void LogSlideStart(int slideNumber, int powerPointId, string name, Guid slideGuid)
        {
            xmlTextWriter.WriteStartElement("Slide");
            xmlTextWriter.WriteAttributeString("Number", slideNumber.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("PowerPointID", powerPointId.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("Name", name.ToString(CultureInfo.InvariantCulture));
            xmlTextWriter.WriteAttributeString("GUID", slideGuid.ToString());
        }

        public static void LogSlideEnd()
        {
            xmlTextWriter.WriteEndElement();
        }

        public static void LogShapeStart()
        {
            xmlTextWriter.WriteStartElement("Shape");
        }

        /// <summary>
        /// Logs an import error as an element of the import log.
        /// </summary>
        internal static void LogImportError(string source, string projectType, string result)
        {
            // This element is complete in itself and can be written at any nesting level; the
            // viewer finds it wherever it is by searching with "//ImportError".
            xmlTextWriter.WriteStartElement("ImportError");
            xmlTextWriter.WriteAttributeString("application", source);
            xmlTextWriter.WriteAttributeString("projectType", projectType);
            xmlTextWriter.WriteAttributeString("result", result);
            xmlTextWriter.WriteEndElement();
        }

        public static void LogShapeEnd()
        {
            xmlTextWriter.WriteEndElement();
        }

        public static void LogSupportLevel(Guid guid, string name, string powerPointType, ImportSupportLevel supportLevel)
        {
            // Only Native leaves the flag untouched; every other level, partial ones included,
            // marks the import as having problems.
            if (supportLevel != ImportSupportLevel.Native)
            {
                HasExceptionOccured = true;
            }

            // Attributes attach to the most recently started element, and XmlTextWriter throws
            // InvalidOperationException once that element has any content, so no child may be
            // written before this call.
            xmlTextWriter.WriteAttributeString("GUID", guid.ToString());
            xmlTextWriter.WriteAttributeString("Name", name);
            xmlTextWriter.WriteAttributeString("PowerPointType", powerPointType); // Typically the powerpoint COM object type name.
            xmlTextWriter.WriteAttributeString("SupportLevel", supportLevel.ToString());
        }

        public static void LogImportException(ExceptionCode exceptionCode)
        {
            HasExceptionOccured = true;
            // The enum member name is written as text, so the viewer can convert it back with
            // Enum.Parse.
            xmlTextWriter.WriteElementString("Exception", exceptionCode.ToString());
        }

        public static void LogInternalError(string message, string stackTrace, string position)
        {
            HasExceptionOccured = true;
            // The message is wrapped in double quotes, so Bad value is stored as "Bad value". The
            // viewer selects the child elements by name, so their order here does not affect
            // reading.
            var quotedMessage = "\"" + message + "\"";
            xmlTextWriter.WriteStartElement("InternalError");
            xmlTextWriter.WriteElementString("Message", quotedMessage);
            xmlTextWriter.WriteElementString("StackTrace", stackTrace);
            xmlTextWriter.WriteElementString("Position", position);
            xmlTextWriter.WriteEndElement();
        }
    }
}
