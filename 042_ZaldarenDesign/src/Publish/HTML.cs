/*
 * Writes the HTML launch files for an HTML5 publish by copying template files from the player
 * install folders and replacing tokens in them. SaveToFile checks its inputs and builds two token
 * tables, one for the main pages and one for the new-window launcher. It then copies the analytics
 * frame and the main launcher, and, depending on the service flags, the preview frame, the iOS
 * launch and install pages, and the new-window launcher with its icon. HtmlEncode turns text into
 * ASCII-only HTML.
 */
using System.Linq;
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Text;
using System.Web;
using Zaldaren.Drawing;
using Zaldaren.IO;
using Zaldaren.Player;
using Zaldaren.Design.Publish.Player;

namespace Zaldaren.Design.Publish
{
    public static class Html
    {
        internal const string AmpLaunchFileName = "amplaunch.html";
        internal const string NewWinPngFileName = "external_window.png";
        private const string LauncherHtmlFileName = "launcher.html";
        private const string IosLaunchHtmlFileName = "ioslaunch.html";
        private const string MobileInstallHtmlFileName = "mobileinstall.html";

        public static void CopyFile(string source, string target, Hashtable tokens)
        {
            // This public overload writes ASCII; the UTF-8 overload is used for the main launcher
            // and the new-window launcher.
            CopyFile(source, target, tokens, Encoding.ASCII);
        }

        internal static void CopyFile(string source, string target, Hashtable tokens, Encoding encoding)
        {
            // A missing source file is skipped without error, and no target file is created.
            if (!File.Exists(source))
            {
                return;
            }

            // The template is read with StreamReader's default UTF-8 decoding, whatever encoding
            // the output uses.
            using var streamReader = new StreamReader(source);
            // Passing false means an existing target is overwritten rather than appended to.
            using var writer = new StreamWriter(target, false, encoding);
            var content = new StringBuilder(streamReader.ReadToEnd());

            var iterator = tokens.GetEnumerator();

            // Tokens are replaced one after another in hashtable order, which is unspecified, so a
            // value that contains another key may or may not be replaced again; a null value
            // removes the key text.
            while (iterator.MoveNext())
            {
                content.Replace(
                    iterator.Key.ToString(),
                    iterator.Value == null ? string.Empty : iterator.Value.ToString());
            }

            writer.Write(content.ToString());
        }

        /// <summary>
        /// Encodes the text as HTML, writing every non-ASCII character as a numeric character reference.
        /// </summary>
        /// <param name="text">The text to encode.</param>
        /// <returns>ASCII compatible HTML.</returns>
        internal static string HtmlEncode(string text)
        {
            // Null and empty input are returned unchanged.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            // Even though most of the contents of this string should already be html encoded, 
            // this could encoded something again as what has happened before.
            // This will return an html string with accent characters
            string encodedHtml = HttpUtility.HtmlEncode(text);
            
            // When encoding already yields pure ASCII, the encoded string is returned without
            // being rebuilt.
            if (encodedHtml.All(c => c <= 0x7F))
            {
                return encodedHtml;
            }
           
            var sb = new StringBuilder();

            foreach (char chr in encodedHtml)
            {
                int value = Convert.ToInt32(chr);

                // Each UTF-16 unit above 127 becomes a decimal reference, e.g. é becomes &#233;; a
                // surrogate pair gives two references.
                if (value > 127)
                {
                    sb.Append("&#");
                    sb.Append(value);
                    sb.Append(";");
                }
                else
                {
                    sb.Append(chr);
                } 
            }

            return sb.ToString();
        }

        internal static void SaveToFile(
            IPlayerService service,
            string outputDirectoryPath,
            string title,
            string description,
            INavigationSettings navigationSettings,
            LocalizedLanguages languages,
            Color backgroundColor,
            Color preloaderColor)
        {
            // An empty path is also reported as ArgumentNullException.
            if (string.IsNullOrEmpty(outputDirectoryPath))
            {
                throw new ArgumentNullException(nameof(outputDirectoryPath));
            }

            if (service == null)
            {
                throw new ArgumentNullException(nameof(service));
            }

            // Frame-only and non-HTML5 services are rejected before any file is written.
            if (service.FrameOnly)
            {
                throw new InvalidOperationException("SaveToFile does not support FrameOnly");
            }

            if (service.Html5 == false)
            {
                throw new InvalidOperationException("Html5 is required");
            }

            var htmlFileNameBuilder = new ContentFileNameBuilder(service);
            var htmlFile = Path.Combine(outputDirectoryPath, htmlFileNameBuilder.HtmlFileName);

            // The two tables differ only in their last argument: true for the main launcher and
            // the iOS pages, false for the new-window launcher.
            var htmlHash = PlayerHashHelper.GetHtmlHash(
                service,
                navigationSettings,
                languages,
                title,
                description,
                backgroundColor,
                preloaderColor, true);

            var newWinHash = PlayerHashHelper.GetHtmlHash(
                service,
                navigationSettings,
                languages,
                title,
                description,
                backgroundColor,
                preloaderColor, false);

            // The analytics frame is copied as-is through FileHelper, with no token replacement.
            CopyAnalyticsFrame(service, outputDirectoryPath);

            // This is always true here, because non-HTML5 services were rejected above.
            if (service.Html5)
            {
                // The launcher is written to the content name's .html file in the output folder,
                // for example "preview.html" when previewing.
                CopyHtml5Launcher(service, htmlFile, htmlHash);
            }

            if (service.Previewing)
            {
                CopyPreviewFrame(service, outputDirectoryPath);
            }

            if (service.iOS)
            {
                // The iOS launch page goes to the output folder, while the install prompt goes to
                // the service's Html5Folder; both use the main token table.
                CopyAMPLauncher(service, outputDirectoryPath, htmlHash);
                CopyAMPInstallPrompt(service, htmlHash);
            }

            // Only the new-window launcher uses newWinHash, and it is written only when the
            // browser settings ask for a new window.
            if (navigationSettings.BrowserSettings.NewWindow)
            {
                CopyNewWindowLauncher(service, outputDirectoryPath, newWinHash);
            }
        }

        private static void CopyAnalyticsFrame(IPlayerService service, string outputDirectoryPath)
        {
            string sourceFilePath = Path.Combine(PlayerDirectoryNames.GetRootDirectoryPath(service), "analytics-frame.html");
            string targetFilePath = Path.Combine(outputDirectoryPath, "analytics-frame.html");

            FileHelper.CopyFileWithRetry(sourceFilePath, targetFilePath, true);
            service.AddFile(targetFilePath);
        }        

        /// <summary>
        /// Copies a launcher template that chooses between the HTML5 and Flash outputs, using a
        /// fallback string built from both file names.
        /// </summary>
        internal static void CopyFallbackLauncher(IPlayerService service, 
            string sourceFilePath, 
            string targetFilePath,
            string html5FileName,
            string flashFileName,
            Hashtable tokenReplacements)
        {
            // This adds "__RUNTIME_ORDER__" to the caller's table, so the same table cannot be
            // passed twice: Hashtable.Add throws on a duplicate key.
            tokenReplacements.Add("__RUNTIME_ORDER__", PlayerHashHelper.GenerateFallbackString(service, html5FileName, flashFileName));

            CopyFile(sourceFilePath,
                targetFilePath,
                tokenReplacements);

            service.AddFile(targetFilePath);
        }

        private static void CopyHtml5Launcher(IPlayerService service, string targetFilePath, Hashtable tokenReplacements)
        {
            CopyFile(Path.Combine(PlayerDirectoryNames.GetRootDirectoryPath(service), "index.html"),
                targetFilePath,
                tokenReplacements,
                Encoding.UTF8);

            service.AddFile(targetFilePath);
        }

        /// <summary>
        /// Unlike the other copies, the preview frame is not registered with AddFile.
        /// </summary>
        private static void CopyPreviewFrame(IPlayerService service, string outputDirectoryPath)
        {
            string sourceFilePath = Path.Combine(PlayerDirectoryNames.GetRootDirectoryPath(service), "preview-frame.html");
            string targetFilePath = Path.Combine(outputDirectoryPath, "preview-frame.html");

            FileHelper.CopyFileWithRetry(sourceFilePath, targetFilePath, true);
        }

        private static void CopyAMPLauncher(IPlayerService service, string outputDirectoryPath, Hashtable tokenReplacements)
        {
            // The installed iOS launch template is renamed to amplaunch.html in the output folder.
            var source = Path.Combine(service.InstalledContentFolder, IosLaunchHtmlFileName);
            var target = Path.Combine(outputDirectoryPath, AmpLaunchFileName);

            CopyFile(source, target, tokenReplacements);
            service.AddFile(target);
        }

        private static void CopyAMPInstallPrompt(IPlayerService service, Hashtable tokenReplacements)
        {
            var source = Path.Combine(service.InstalledContentFolder, MobileInstallHtmlFileName);
            var target = Path.Combine(service.Html5Folder, MobileInstallHtmlFileName);

            CopyFile(source, target, tokenReplacements);
            service.AddFile(target);
        }

        private static void CopyNewWindowLauncher(IPlayerService service, string outputDirectoryPath, Hashtable tokenReplacements)
        {
            var source = Path.Combine(service.InstalledContentFolder, LauncherHtmlFileName);
            var target = Path.Combine(outputDirectoryPath, LauncherHtmlFileName);
            CopyFile(source, target, tokenReplacements, Encoding.UTF8);
            service.AddFile(target);

            // The launcher's icon goes to the service's ContentFolder rather than to the output
            // folder.
            var imageSource = Path.Combine(service.InstalledContentFolder, NewWinPngFileName);
            var imageTarget = Path.Combine(service.ContentFolder, NewWinPngFileName);
            FileHelper.CopyFileWithRetry(imageSource, imageTarget, true);
            service.AddFile(imageTarget);
        }
    }
}
