/*
 * Writes an HTML page that hosts supplied embed code into a temp folder. It copies the
 * objectembed.html template from the local content directory and replaces its "__REPLACE__"
 * keyword with the code. Each Create overload may strip size information from the code first, then
 * returns an instance holding the folder and page paths. Delete removes the whole folder. All
 * three factories pass an empty SwfFilePath.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using Zaldaren.Design.Publish;
using Zaldaren.IO;

namespace Zaldaren.Design
{
    // Creates a temporary html page with an object code.
    // They are named randomly to avoid conflicts if multiple documents are open
    public sealed class LocalWebFiles
    {
        /// <summary>
        /// Looked up under LocalContentDirectory in SaveEmbeddedObjectHtmlFileToPath.
        /// </summary>
        private const string EmbeddedObjectHtmlFileName = @"objectembed.html";

        private readonly string directoryPath;
        private readonly string htmlFilePath;
        private readonly string swfFilePath;

        public string DirectoryPath
        {
            get => directoryPath;
        }

        public string HtmlFilePath
        {
            get => htmlFilePath;
        }

        public string SwfFilePath
        {
            get => swfFilePath;
        }

        private LocalWebFiles(string directoryPath, string htmlFilePath, string swfFilePath)
        {
            this.directoryPath = directoryPath;
            this.htmlFilePath = htmlFilePath;
            this.swfFilePath = swfFilePath;
        }

        public void Delete()
        {
            // Removes the entire folder, not just the HTML page.
            DirectoryUtils.TryDeleteDirectory(DirectoryPath);
        }

        public static LocalWebFiles Create(string embedCode, Size sourceDimensions)
        {
            string directoryPath = PathHelper.GetTempFolder().FullName;
            string htmlPath = PathHelper.GetTempFileName(directoryPath, ".html");

            // This overload always strips size information and passes the source width and height
            // to the helper.
            embedCode = EmbedCodeSizeHelper.GetEmbedCodeWithoutSize(embedCode, sourceDimensions.Width, sourceDimensions.Height);

            SaveEmbeddedObjectHtmlFileToPath(htmlPath, embedCode);

            return new LocalWebFiles(directoryPath, htmlPath, string.Empty);
        }

        public static LocalWebFiles Create(string embedCode, bool includeSize)
        {
            string directoryPath = PathHelper.GetTempFolder().FullName;
            string htmlPath = PathHelper.GetTempFileName(directoryPath, ".html");
            // Gets a fresh temp folder and page name, then continues as the overload below.
            return Create(embedCode, includeSize, directoryPath, htmlPath);
        }

        public static LocalWebFiles Create(string embedCode, bool includeSize, string directoryPath, string htmlFilePath)
        {
            // With includeSize true the embed code is used unchanged. The caller's directoryPath
            // is the folder Delete later removes in full.
            if (!includeSize)
            {
                embedCode = EmbedCodeSizeHelper.GetEmbedCodeWithoutSize(embedCode);
            }

            SaveEmbeddedObjectHtmlFileToPath(htmlFilePath, embedCode);

            return new LocalWebFiles(directoryPath, htmlFilePath, string.Empty);
        }

        private static void SaveEmbeddedObjectHtmlFileToPath(string filePath, string embedCode)
        {
            string sourcePath = Path.Combine(Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings.LocalContentDirectory, EmbeddedObjectHtmlFileName);

            var Keywords = new Hashtable()
            {
                { "__REPLACE__", embedCode }
            };

            // Copies the template to filePath and substitutes each Hashtable key with its value.
            Html.CopyFile(sourcePath, filePath, Keywords);
        }
    }
}
