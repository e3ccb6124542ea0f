using System.Linq;
using Zaldaren;

namespace ElbeLia.Import.PowerPoint
{
    #region

    using System;
    using System.IO;
    using System.Text.RegularExpressions;
    using System.Xml;
    using ElbeLia.Import.Common.Interfaces;
    using ElbeLia.Import.Common;
    using Zaldaren.Threading;
    using ContinuationEventHandler = ElbeLia.Import.Common.Interfaces.ContinuationEventHandler;

    #endregion

    /// <summary>
    /// Imports slides from an existing export directory. Before delegating to PowerPointImporter,
    /// it rewrites the paths in that directory's presentationinfo.xml.
    /// </summary>
    public sealed class PowerPointDirectExportImporter : IImportProvider, IImportErrorProcessor
    {
        private readonly PowerPointImporter importer;

        public PowerPointDirectExportImporter()
        {
            this.importer = new PowerPointImporter();
        }

        #region IImportProvider Members

        /// <summary>
        ///     Returns the content type handled by this manager.
        /// </summary>
        InProductContentId IImportProvider.InProductContentId => InProductContentId.PowerPoint;

        /// <summary>
        ///     Determines whether the specified import operation can be cancelled.
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        public bool SupportsCancel(ImportOperation operation)
        {
            return false;
        }

        /// <summary>
        ///     Reads the thumbnail information of an export directory and creates the slide selection info.
        /// </summary>
        /// <param name="filename">Full path of a directory</param>
        public Zaldaren.Windows.Forms.IImportViewData FetchSlideSelectionInfo(string filename, IProgress progress)
        {
            // The thumbnail info is read from the directory as it is. Paths are only rewritten
            // later, in Import.
            progress.SetProgressType(ProgressType.BusyMessage);
            progress.SetStatusMessage(Properties.Resources.ReadingPPTProject);

            // first generate the thumbnail info
            PowerPointExportInformation info;
            ExportResult result = PowerPointExporter.GenerateThumbnailInfoFromExportDirectory(filename, out info);

            // if thumbnail info is generated successfully, create the project info
            return result == ExportResult.Success
                ? PowerPointImporter.CreateProjectInfo(result, info, null)
                : new ImportViewData {Status = result};
        }

        public void PrepareForImport(ImportContext context)
        {
        }

        /// <summary>
        ///     Imports the slides of an export directory.
        /// </summary>
        /// <param name="importInfo"></param>
        /// <param name="progress"></param>
        public object Import(ImportArgs importInfo, IProgress progress)
        {
            // This must run before the import, because the importer reads presentationinfo.xml
            // through the rewritten paths. It overwrites the file on disk and throws if the file
            // is missing or malformed.
            FixDirectoryPaths(importInfo.Filename); // first fix the presentation info xml
            return this.importer.ImportFromExportDirectory(importInfo, progress);
        }

        #region continuation error management

        public event ContinuationEventHandler ContinuationError;

        private void NotifyContinuationError(object errorState)
        {
            this.OnContinuationError(new ContinuationCancelEventArgs(errorState));
        }

        private void OnContinuationError(ContinuationCancelEventArgs e)
        {
            // Copying the delegate into a local first would close the gap between the null check
            // and the call when a handler is removed on another thread.
            if (this.ContinuationError != null)
            {
                this.ContinuationError( 
                    this,
                    e
                );
            } 
        }

        #endregion

        /// <summary>
        ///     Returns an error description for an error status.
        /// </summary>
        /// <param name="errorState"></param>
        /// <param name="allowContinue"></param>
        public ImportErrorDescription ProcessContinuationError(object errorState, bool allowContinue)
        {
            return this.importer.ProcessContinuationError(errorState, allowContinue);
        }

        public ImportErrorDescription ProcessFetchCompleteErrorStatus(string filename, object errorState)
        {
            return this.importer.ProcessFetchCompleteErrorStatus(filename, errorState);
        }

        public ImportErrorDescription ProcessImportCompleteErrorStatus(string filename, object errorState, bool cancelled)
        {
            return this.importer.ProcessImportCompleteErrorStatus(filename, errorState, cancelled);
        }

        #endregion

        #region Private Static Helper Methods

        /// <summary>
        ///     Fixes the paths to the directory which have changed - loads the presentation xml and goes through all values
        /// </summary>
        /// <param name="directory"></param>
        private void FixDirectoryPaths(string directory)
        {
            var filename = Path.Combine(directory, "presentationinfo.xml");

            var xmlDocument = new XmlDocument();
            xmlDocument.Load(filename);

            var root = xmlDocument.DocumentElement;
            if (root != null)
            {
                // Only text nodes are rewritten; attribute values are left as they are. The key is
                // the last path segment, ignoring any trailing separator.
                this.FixXml(root.ChildNodes, directory, GetDirectoryKey(directory));
            }

            xmlDocument.Save(filename);
        }

        /// <summary>
        ///     Recursive method that goes through the xml fixing paths as it goes
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="directory"></param>
        /// <param name="directoryKey"></param>
        private void FixXml(XmlNodeList elements, string directory, string directoryKey)
        {
            if (elements == null)
            {
                return;
            }

            foreach (XmlNode element in elements)
            {
                // fix value...
                if (element.NodeType == XmlNodeType.Text)
                {
                    FixElementPath(directory, directoryKey, element);
                }

                FixXml(element.ChildNodes, directory, directoryKey);
            }
        }

        private static string GetDirectoryKey(string filename)
        {
            // Trailing separators are ignored so the last element is the directory name.
            var split = filename.TrimEnd('/', '\\').Split('/', '\\');
            return split[split.Length - 1];
        }

        private static void FixDirectoryAttributePath(string filename, string directoryKey, XmlAttribute attribute)
        {
            if (attribute != null)
            {
                var fixedValue = FixPath(attribute.Value, filename, directoryKey);
                if (attribute.OwnerElement != null && fixedValue != attribute.Value)
                {
                    attribute.OwnerElement.SetAttribute(attribute.Name, fixedValue);
                }
            }
        }

        private static void FixElementPath(string directory, string directoryKey, XmlNode element)
        {
            var fixedValue = FixPath(element.Value, directory, directoryKey);
            if (fixedValue != element.Value)
            {
                element.Value = fixedValue;
            }
        }

        /// <summary>
        ///     Checks if the path contains the directory key, if it does... takes the directory path and replaces the key.
        /// </summary>
        /// <param name="pathToFix"></param>
        /// <param name="newDirectory"></param>
        /// <param name="directoryKey"></param>
        /// <returns></returns>
        private static string FixPath(string pathToFix, string newDirectory, string directoryKey)
        {
            if (pathToFix == null)
            {
                return null;
            }
            
            // The key is matched only as a whole path segment. For example, with the directory
            // C:\New\Exp1, a key of Exp1 and a stored value of D:\Old\Exp1\img.png, the value
            // becomes C:\New\Exp1\img.png.
            var match = Regex.Match(pathToFix, @"(?<=^|[/\\])" + Regex.Escape(directoryKey) + @"(?=[/\\]|$)", RegexOptions.RightToLeft);
            if (match.Success)
            {
                var rest = pathToFix.Substring(match.Index + match.Length);
                if (rest.Length == 0)
                {
                    // A path that ends with the key maps to the new directory itself.
                    return newDirectory;
                }

                // Only the text after the last matching segment is kept. It still begins with
                // its separator, so it is appended to newDirectory without adding another.
                return newDirectory.TrimEnd('/', '\\') + rest;
            }
            return pathToFix;   
        }

        #endregion
    }
}
