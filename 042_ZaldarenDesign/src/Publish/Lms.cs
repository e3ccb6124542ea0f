using Zaldaren.Configuration;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing;
using static Zaldaren.Instances;
using Zaldaren.IO;
using Zaldaren.Player;
using Zaldaren.Text;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Xml;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using static Zaldaren.Design.Publish.ContentFileNameBuilder;

namespace Zaldaren.Design.Publish
{
    /// <summary>
    /// Writes the files an LMS needs to launch and track a published course: launcher pages,
    /// tracking scripts, and the descriptor files for the chosen standard.
    /// </summary>
    public static class Lms
    {
        public const string Html5SourceIndexFileName = "index_lms.html";
        private const string CombinedIndexFileName = "player_lms.html";
        private const string Html5AiccSourceIndexFileName = "index_lms_aicc.html";
        private const string FlashIndexFileName = "index_lms_flash.html";
        private const string MultiLanguageIndexFileName = "multi_index_lms.html";

        /// <summary>
        /// Throws before writing anything if the output path is empty, the service is frame-only or
        /// previewing, or neither HTML5 nor Flash output is on. lmsData.Quiz must be set because
        /// pass scores are read from it later.
        /// </summary>
        public static void SaveToFile(
            IPlayerService service,
            string outputDirectoryPath,
            string title,
            ILmsData lmsData,
            INavigationSettings navigationSettings,
            LocalizedLanguages languages,
            Color backgroundColor,
            Color preloaderColor,
            IPlayerBrowserSettings playerBrowserSettings,
            IEnumerable<CultureInfo> cultureInfos,
            LmsSaveOptions saveOptions = LmsSaveOptions.All,
            Translation.ILanguage language = null)
        {
            if (string.IsNullOrEmpty(outputDirectoryPath))
                throw new ArgumentNullException("outputDirectoryPath");

            if (service == null)
                throw new ArgumentNullException("service");

            if (service.FrameOnly)
                throw new InvalidOperationException("SaveToFile does not support FrameOnly");

            if (service.Previewing)
                throw new InvalidOperationException("SaveToFile does not support Previewing");

            if (!service.Html5 && !service.Swf)
                throw new InvalidOperationException("at least one of Html5 or Swf is required");

            if (lmsData.Quiz == null)
                throw new ArgumentNullException("Quiz");

            // When no language is given, the publish settings' language is used, so per-language
            // titles and identifiers always have a language to look up.
            if (language == null)
            {
                language = service.PublishSettings.Language;
            }

            var names = new ContentFileNameBuilder(service);
            var combinedIndexFilePath = Path.Combine(outputDirectoryPath, LmsFileName);
            // Translated titles are used only when AI course translation is available and output
            // is per language. Otherwise the course's own title is used.
            var title2 = Features.Localization.IsAvailable() && service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders ? lmsData.Course.GetTitleForLanguage(language) :
                 lmsData.Course.Title;

            var tokensAndReplacements = PlayerHashHelper.GetHtmlHash(service, navigationSettings, languages, title2, lmsData.Course.Description, backgroundColor, preloaderColor, false);

            // With both outputs on, the main launcher is a fallback page that picks between the
            // HTML5 and Flash launchers, and those two are written under their own names.
            if (service.Html5 && service.Swf)
            {
                // NOTICE: COMBINED ENABLED
                Html.CopyFallbackLauncher(service, Path.Combine(service.InstalledContentFolder, CombinedIndexFileName), combinedIndexFilePath, names.LmsHtml5FileName, names.LmsFlashFileName, tokensAndReplacements);
                // Tin Can gets no Flash launcher, here or in the Flash-only branch, so a
                // Flash-only Tin Can publish returns early and writes no LMS files.
                if (lmsData.Lms != LmsType.TinCan)
                {
                    CopyFlashLauncher(service, Path.Combine(outputDirectoryPath, names.LmsFlashFileName), names.FlashFileName, tokensAndReplacements);
                }
                CopyHtml5Launcher(service, lmsData, Path.Combine(outputDirectoryPath, names.LmsHtml5FileName), names.Html5FileName, tokensAndReplacements);
            }
            else if (service.Html5)
            {
                // NOTICE: HTML ONLY
                CopyHtml5Launcher(service, lmsData, combinedIndexFilePath, names.HtmlFileName, tokensAndReplacements);
            }
            else if (service.Swf)
            {
                // NOTICE: SWF ONLY
                if (lmsData.Lms == LmsType.TinCan)
                    return;
                CopyFlashLauncher(service, combinedIndexFilePath, names.HtmlFileName, tokensAndReplacements);
            }

            // Runs after the launchers so the files they added are in service.Files when the
            // manifest file list is built.
            CopyLmsSpecificFiles(service, outputDirectoryPath, title, lmsData, playerBrowserSettings, names.ContentName, cultureInfos, saveOptions, language);
        }

        private static void CopyHtml5Launcher(IPlayerService service, ILmsData lmsData, string targetFilePath, string html5FileName, Hashtable tokenReplacements)
        {
            var sourceFileName = lmsData.Lms == LmsType.AICC ? Html5AiccSourceIndexFileName : Html5SourceIndexFileName;
            var sourceFilePath = Path.Combine(PlayerDirectoryNames.GetRootDirectoryPath(service), sourceFileName);
            // Hashtable.Add throws on a duplicate key, so each replacement table can be passed to
            // this method only once. The same holds for the Flash launcher.
            tokenReplacements.Add("__HTML5_HTML__", html5FileName);
            Html.CopyFile(sourceFilePath, targetFilePath, tokenReplacements, Encoding.UTF8);
            service.AddFile(targetFilePath);
        }

        private static void CopyFlashLauncher(IPlayerService service, string targetFilePath, string flashFileName, Hashtable tokenReplacements)
        {
            var source = Path.Combine(service.InstalledContentFolder, FlashIndexFileName);

            tokenReplacements.Add("__FLASH_HTML__", flashFileName);
            Html.CopyFile(source, targetFilePath, tokenReplacements);
            service.AddFile(targetFilePath);
        }

        public static void CopyMultiLanguageLauncher(IPlayerService service, string targetFilePath, Hashtable tokenReplacements)
        {
            Html.CopyFile(Path.Combine(service.InstalledContentFolder, "lms", MultiLanguageIndexFileName), targetFilePath, tokenReplacements);
            service.AddFile(targetFilePath);
        }

        private static void CopyLmsSpecificFiles(IPlayerService service, string outputDirectoryPath, string title,
            ILmsData lmsData, IPlayerBrowserSettings playerBrowserSettings, string contentName, IEnumerable<CultureInfo> cultureInfos,
            LmsSaveOptions saveOptions,
             Translation.ILanguage language)
        {
            var tokenReplacements = new Hashtable();

            // Only these names are copied from the lms content folder. Names are compared in lower
            // case, so entries here must be lower case.
            var rootFiles = new List<string>
            {
                "aicccomm.html",
                "blank.html",
                "browsersniff.js",
                "goodbye.html"
            };

            if (service.Html5)
            {
                rootFiles.Add("scormdriver.js");
            }
            if (service.Swf && lmsData.Lms != LmsType.TinCan)
            {
                rootFiles.AddRange(new[] { "aiccfunctions.js", "api.js", "apiconstants.js", "configuration.js", "lms.js", "lmsapi.js", "nonefunctions.js", "scorm2004functions.js", "scormfunctions.js", "utilityfunctions.js" });
            }

            var contentsFolder = Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation());
            var source = Path.Combine(contentsFolder, @"content\lms");
            var target = Path.Combine(outputDirectoryPath, "lms");
            if (saveOptions.HasFlag(LmsSaveOptions.Folder))
            {
                CopyFolder(service, source, target, rootFiles);
                // Runs after CopyFolder so the localized goodbye.html overwrites the copied one.
                LocalizeTargetFolder(service, source, target);
            }

            var title2 = Features.Localization.IsAvailable() && service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders ? lmsData.Course.GetTitleForLanguage(language) : lmsData.Course.Title;
            if (string.IsNullOrEmpty(title2))
                title2 = title;

            var lessonTitle2 = Features.Localization.IsAvailable() && service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders ? lmsData.Lesson.GetTitleForLanguage(language) : lmsData.Lesson.Title;
            if (string.IsNullOrEmpty(lessonTitle2))
                lessonTitle2 = title;

            // Identifiers must start with a letter and contain no spaces. For example, "1 intro"
            // becomes "_1_intro". A null identifier throws at Replace.
            var identifier2 = service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder ? lmsData.Course.Identifiers.Id : lmsData.Course.Identifiers[language, string.Empty];
            if (!string.IsNullOrEmpty(identifier2) && !char.IsLetter(identifier2[0]))
                identifier2 = "_" + identifier2;
            identifier2 = identifier2.Replace(" ", "_");

            var lessonIdentifier2 = Features.Localization.IsAvailable() && service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders ? lmsData.Lesson.GetIdentifierForLanguage(language) : lmsData.Lesson.Identifier;
            if (!string.IsNullOrEmpty(lessonIdentifier2) && !char.IsLetter(lessonIdentifier2[0]))
                lessonIdentifier2 = "_" + lessonIdentifier2;
            lessonIdentifier2 = lessonIdentifier2.Replace(" ", "_");

            // Any LMS type not listed below is written as "AUTO".
            var lmsEnum = "AUTO";
            switch (lmsData.Lms)
            {
                case LmsType.AICC:
                    lmsEnum = "AICC";
                    break;
                case LmsType.Scorm1_2:
                    lmsEnum = "SCORM";
                    break;
                case LmsType.Scorm2004:
                    lmsEnum = "SCORM2004";
                    break;
                case LmsType.TinCan:
                    lmsEnum = "TCAPI";
                    tokenReplacements.Add("__TC_COURSE_ID__", identifier2);
                    tokenReplacements.Add("__TC_COURSE_NAME__", title2);
                    // The course title is also used as the description.
                    tokenReplacements.Add("__TC_COURSE_DESC__", title2);
                    tokenReplacements.Add("__TC_RECORD_STORES__", "[]");
                    break;
                case LmsType.Cmi5:
                    lmsEnum = "CMI5";
                    break;
            }
            tokenReplacements.Add("__LMS_STANDARD__", lmsEnum);

            if (saveOptions.HasFlag(LmsSaveOptions.Folder))
            {
                if (service.Html5)
                {
                    var fromScormDriver = Path.Combine(source, "scormdriver.js");
                    var toScormDriver = Path.Combine(target, "scormdriver.js");
                    // The copy just made by CopyFolder may be read-only, so it is made writable
                    // before being overwritten with the token-filled version.
                    FileHelper.MakeWriteable(toScormDriver);
                    Html.CopyFile(fromScormDriver, toScormDriver, tokenReplacements);
                }

                if (service.Swf && lmsData.Lms != LmsType.TinCan)
                {
                    var fromTokenFile = Path.Combine(contentsFolder, @"content\lms\Configuration.js");
                    var toTokenFile = Path.Combine(target, "Configuration.js");
                    FileHelper.MakeWriteable(toTokenFile);
                    Html.CopyFile(fromTokenFile, toTokenFile, tokenReplacements);
                }
            }

            // Tin Can and cmi5 need only the scripts, with no package descriptors.
            if (lmsData.Lms == LmsType.TinCan || lmsData.Lms == LmsType.Cmi5)
                return;

            if (!saveOptions.HasFlag(LmsSaveOptions.Root))
            {
                return;
            }

            // build the scorm folder
            string scormFolder;
            if (lmsData.Lms == LmsType.AICC)
                scormFolder = "aicc";
            else if (lmsData.Lms == LmsType.Scorm1_2)
                scormFolder = "scorm_1_2";
            else if (lmsData.ScormEdition == ScormEdition.Edition2)
                scormFolder = "scorm_2004_2nd";
            else if (lmsData.ScormEdition == ScormEdition.Edition3)
                scormFolder = "scorm_2004_3rd";
            else
                scormFolder = "scorm_2004_4th";

            // The descriptor templates live in a folder per standard and SCORM 2004 edition. Any
            // edition other than 2nd or 3rd uses the 4th-edition templates.
            source = Path.Combine(Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation()), @"content\" + scormFolder);
            target = outputDirectoryPath;

            if (lmsData.Lms == LmsType.AICC)
            {
                // Each AICC descriptor gets its own token table. Clearing it avoids a
                // duplicate-key throw on _AUTHORING_TOOL_ and keeps one file's values from leaking
                // into the next.
                tokenReplacements.Clear();
                tokenReplacements.Add("_AICC_URL_", lmsData.Course.AiccLaunchUrl);
                tokenReplacements.Add("_AICC_MAX_SCORE_", lmsData.Quiz.Track ? "100" : "");
                tokenReplacements.Add("_AICC_MASTERY_SCORE_", lmsData.Quiz.Track ? lmsData.Quiz.PassPercent.ToString() : "");
                tokenReplacements.Add("_AUTHORING_TOOL_", Zaldaren.Instances.ProductInformation.LmsPublishingProductName);
                tokenReplacements.Add("_OUTPUT_TYPE_", contentName);

                var file = Path.Combine(target, "course.au");
                Html.CopyFile(Path.Combine(source, "course.au"), file, tokenReplacements);
                service.AddFile(file);

                tokenReplacements.Clear();
                tokenReplacements.Add("_AICC_COURSE_CREATOR_", lmsData.Course.Creator);
                tokenReplacements.Add("_AICC_COURSE_ID_", identifier2);
                tokenReplacements.Add("_AICC_COURSE_TITLE_", title2);
                tokenReplacements.Add("_AICC_COURSE_DESCRIPTION_", lmsData.Course.Description);
                tokenReplacements.Add("_AUTHORING_TOOL_", Zaldaren.Instances.ProductInformation.LmsPublishingProductName);
                file = Path.Combine(target, "course.crs");
                Html.CopyFile(Path.Combine(source, "course.crs"), file, tokenReplacements);
                service.AddFile(file);

                tokenReplacements.Clear();
                tokenReplacements.Add("_AICC_COURSE_TITLE_", title2);
                tokenReplacements.Add("_AICC_DESCRIPTION_", lmsData.Course.Description);
                file = Path.Combine(target, "course.des");
                Html.CopyFile(Path.Combine(source, "course.des"), file, tokenReplacements);
                service.AddFile(file);

                file = Path.Combine(target, "course.cst");
                File.Copy(Path.Combine(source, "course.cst"), file, true);
                service.AddFile(file);
            }
            else
            {
                // The whole template folder is copied, including schema files, and each copy is
                // added to service.Files before the file list is built from it.
                CopyFolder(service, source, target);
                var trackTime = lmsData.Course.Duration;

                if (string.IsNullOrEmpty(trackTime))
                    trackTime = "00:00:00";
                TimeSpan timeSpan;
                try
                {
                    // A duration that cannot be parsed becomes zero rather than failing the
                    // publish. Days are dropped, so "1.02:30:00" gives "PT2H30M0S".
                    timeSpan = TimeSpan.Parse(trackTime);
                }
                catch
                {
                    timeSpan = TimeSpan.Zero;
                }

                trackTime = string.Format("PT{0}H{1}M{2}S", timeSpan.Hours, timeSpan.Minutes, timeSpan.Seconds);
                var passPercent = lmsData.Quiz.PassPercent;
                tokenReplacements.Clear();
                tokenReplacements.Add("_LMS_TITLE_", XmlHelper.Encode(title2));
                tokenReplacements.Add("_LMS_DESCRIPTION_", XmlHelper.Encode(lmsData.Course.Description));
                tokenReplacements.Add("_LMS_ORG_TITLE_", XmlHelper.Encode(title2));
                tokenReplacements.Add("_LMS_ORG_IDENTIFIER_", XmlHelper.Encode(title2.Replace(" ", "_") + "_ORG"));
                tokenReplacements.Add("_LMS_IDENTIFIER_", XmlHelper.Encode(identifier2));
                tokenReplacements.Add("_LMS_VERSION_", lmsData.Course.Version);
                tokenReplacements.Add("_LMS_SCO_TITLE_", XmlHelper.Encode(lessonTitle2));
                tokenReplacements.Add("_LMS_SCO_IDENTIFIER_", XmlHelper.Encode(lessonIdentifier2) + "_SCO");
                // The invariant culture keeps a decimal point out of local formats in the
                // manifest.
                tokenReplacements.Add("_LMS_PASS_SCORE_", lmsData.Quiz.Track ? passPercent.ToString(CultureInfo.InvariantCulture) : "");
                tokenReplacements.Add("_LMS_RES_TITLE_", XmlHelper.Encode(title2.Replace(" ", "_") + "_RES"));
                tokenReplacements.Add("_LMS_KEYWORDS_", XmlHelper.Encode(lmsData.Course.Keywords));
                tokenReplacements.Add("_LMS_TYPICAL_TIME_", XmlHelper.Encode(trackTime));
                tokenReplacements.Add("_OUTPUT_TYPE_RES_", "_" + XmlHelper.Encode(identifier2) + "_RES");

                var sb = new StringBuilder();
                foreach (var file in service.Files)
                {
                    // For multi-language AI-translated output, only files under this output folder
                    // are listed, leaving out files of other language packages that share
                    // service.Files.
                    if (!Features.Localization.IsAvailable() || cultureInfos.Count() <= 1 ||
                        service.LanguageOutputType != LanguageOutputType.SeparatedIntoIndividualFolders ||
                        file.StartsWith(outputDirectoryPath + "\\", StringComparison.OrdinalIgnoreCase))
                    {
                        var libFilePath = file;
                        // make relative
                        if (!string.IsNullOrEmpty(outputDirectoryPath))
                        {
                            libFilePath = PathHelper.GetRelativePath(outputDirectoryPath, file);
                            if (libFilePath.StartsWith(@".\", StringComparison.OrdinalIgnoreCase))
                            {
                                libFilePath = libFilePath.Substring(2);
                            }
                        }

                        var extension = Path.GetExtension(libFilePath);
                        // Schema files and the manifests themselves are left out of the resource
                        // file list.
                        if (string.Compare(extension, ".dtd", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(extension, ".xsd", StringComparison.OrdinalIgnoreCase) != 0 &&
                            string.Compare(libFilePath, "imsmanifest.xml", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(libFilePath, "metadata.xml", StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            // Manifest hrefs use forward slashes. Entries are separated by CRLF
                            // with no leading newline.
                            var nl = string.Format("<file href=\"{0}\"/>", XmlHelper.Encode(libFilePath.Replace(@"\", "/")));
                            if (sb.Length != 0)
                                nl = "\r\n" + nl;
                            sb.Append(nl);
                        }
                    }
                }

                tokenReplacements.Add("_LMS_FILELIST_", sb.ToString());
                Html.CopyFile(Path.Combine(source, "imsmanifest.xml"), Path.Combine(target, "imsmanifest.xml"), tokenReplacements, Encoding.UTF8);
                if (lmsData.Lms == LmsType.Scorm2004)
                    Html.CopyFile(Path.Combine(source, "metadata.xml"), Path.Combine(target, "metadata.xml"), tokenReplacements, Encoding.UTF8);

                // The manifest is reloaded and edited only when some optional value is missing.
                // Otherwise the template output stays as written.
                if (string.IsNullOrEmpty(lmsData.Course.Description) || string.IsNullOrEmpty(lmsData.Course.Keywords) || string.IsNullOrEmpty(lmsData.Course.Version) || !lmsData.Quiz.Track)
                {
                    // clean up lms manifest files if unnecessary
                    var manifestPath = Path.Combine(target, "imsmanifest.xml");
                    var doc = new XmlDocument();
                    // Leaving the resolver null stops loading from trying to fetch DTDs or
                    // schemas.
                    doc.XmlResolver = null;
                    doc.Load(manifestPath);
                    var nsmgr = new XmlNamespaceManager(doc.NameTable);
                    // XPath needs the namespaces the template uses, and those differ between SCORM
                    // 1.2 and SCORM 2004.
                    if (lmsData.Lms == LmsType.Scorm1_2)
                    {
                        nsmgr.AddNamespace("nm1", "http://www.imsproject.org/xsd/imscp_rootv1p1p2");
                        nsmgr.AddNamespace("nm2", "http://www.imsglobal.org/xsd/imsmd_rootv1p2p1");
                        nsmgr.AddNamespace("adlcp", "http://www.adlnet.org/xsd/adlcp_rootv1p2");
                    }
                    else
                    {
                        nsmgr.AddNamespace("nm1", "http://www.imsglobal.org/xsd/imscp_v1p1");
                        nsmgr.AddNamespace("nm2", "http://ltsc.ieee.org/xsd/LOM");
                        nsmgr.AddNamespace("imsss", "http://www.imsglobal.org/xsd/imsss");
                    }

                    // remove empty properties
                    if (string.IsNullOrEmpty(lmsData.Course.Description))
                    {
                        var xPath = "//nm1:manifest/nm1:metadata/nm2:lom/nm2:general/nm2:description";
                        var node = doc.SelectSingleNode(xPath, nsmgr);
                        if (node != null)
                            node.ParentNode.RemoveChild(node);
                    }
                    if (string.IsNullOrEmpty(lmsData.Course.Keywords))
                    {
                        var xPath = "//nm1:manifest/nm1:metadata/nm2:lom/nm2:general/nm2:keyword";
                        var node = doc.SelectSingleNode(xPath, nsmgr);
                        if (node != null)
                            node.ParentNode.RemoveChild(node);
                    }
                    if (string.IsNullOrEmpty(lmsData.Course.Version))
                    {
                        var xPath = "//nm1:manifest/nm1:metadata/nm2:lom/nm2:lifeCycle/nm2:version";
                        var node = doc.SelectSingleNode(xPath, nsmgr);
                        if (node != null)
                            node.ParentNode.RemoveChild(node);
                    }

                    // remove mastery score, i.e. no quiz
                    if (!lmsData.Quiz.Track)
                    {
                        string xpath;
                        if (lmsData.Lms == LmsType.Scorm1_2)
                        {
                            xpath = "//nm1:manifest/nm1:organizations/nm1:organization/nm1:item/adlcp:masteryscore";
                        }
                        else
                        {
                            xpath = "//nm1:manifest/nm1:organizations/nm1:organization/nm1:item/imsss:sequencing";
                        }
                        var node = doc.SelectSingleNode(xpath, nsmgr);
                        if (node != null)
                            node.ParentNode.RemoveChild(node);
                    }

                    // This href change is made only in this branch, so it happens only when some
                    // optional value is missing or the quiz is untracked.
                    if (playerBrowserSettings.NewWindow)
                    {
                        // change resource href
                        var node = doc.SelectSingleNode("//nm1:manifest/nm1:resources/nm1:resource", nsmgr);
                        if (node != null)
                            node.Attributes["href"].Value = "launcher.html";
                    }

                    // save any changes
                    var path = manifestPath;
                    var settings = new XmlWriterSettings();
                    // Newlines are written as they are, so the CRLF-joined file list keeps its
                    // line breaks.
                    settings.NewLineHandling = NewLineHandling.None;
                    settings.Indent = true;
                    using (var writer = XmlWriter.Create(path, settings))
                    {
                        doc.Save(writer);
                    }
                    if (lmsData.Lms == LmsType.Scorm2004)
                    {
                        var path2 = Path.Combine(target, "metadata.xml");
                        var doc2 = new XmlDocument();
                        doc2.XmlResolver = null;
                        doc2.Load(path2);
                        if (string.IsNullOrEmpty(lmsData.Course.Description))
                        {
                            // metadata.xml is queried without namespaces, so these paths match
                            // only elements in no namespace.
                            var xPath = "//lom/general/description";
                            var node = doc2.SelectSingleNode(xPath);
                            if (node != null)
                                node.ParentNode.RemoveChild(node);
                        }
                        if (string.IsNullOrEmpty(lmsData.Course.Keywords))
                        {
                            var xPath = "//lom/general/keyword";
                            var node = doc2.SelectSingleNode(xPath);
                            if (node != null)
                                node.ParentNode.RemoveChild(node);
                        }
                        if (string.IsNullOrEmpty(lmsData.Course.Version))
                        {
                            var xPath = "//lom/lifeCycle/version";
                            var node = doc2.SelectSingleNode(xPath);
                            if (node != null)
                                node.ParentNode.RemoveChild(node);
                        }
                        doc2.Save(path2);
                    }
                }
            }
        }

        private static void LocalizeTargetFolder(IPlayerService service, string source, string target)
        {
            // goodbye.html
            var sourceFileName = Path.Combine(source, "goodbye.html");
            var targetFileName = Path.Combine(target, "goodbye.html");

            if (File.Exists(sourceFileName))
            {
                string content;
                using (var reader = new StreamReader(sourceFileName))
                {
                    content = new StringBuilder().Append(reader.ReadToEnd()).ToString();
                    // The template is a composite format string: {0} is the font list and {1} is
                    // the close-button text. Any literal braces in it would need doubling or
                    // Format throws.
                    content = string.Format(content, service.PlayerFrameData.FontName + ", zaldaren, tahoma, arial", service.PlayerFrameData.GetKnownString(Zaldaren.DataModel.Enums.KnownPlayerString.BtnClose));
                }
                File.WriteAllText(targetFileName, content);
            }
        }

        private static void CopyFolder(IPlayerService service, string sourceFolder, string destFolder, List<string> fileNames = null)
        {
            if (!Directory.Exists(destFolder))
                Directory.CreateDirectory(destFolder);

            foreach (var file in Directory.GetFiles(sourceFolder)
                .Where(filePath => fileNames == null || !fileNames.Any() || fileNames.Contains(Path.GetFileName(filePath.ToLower()))))
            {
                CopyFile(service, destFolder, file);
            }

            string[] folders = Directory.GetDirectories(sourceFolder);
            foreach (string folder in folders)
            {
                string name = Path.Combine(destFolder, Path.GetFileName(folder));
                if (!Directory.Exists(name))
                    Directory.CreateDirectory(name);
                CopyFolder(service, folder, name, fileNames);
            }
        }

        private static void CopyFile(IPlayerService service, string destFolder, string file)
        {
            var destFilePath = Path.Combine(destFolder, Path.GetFileName(file));
            // Overwrites existing files.
            File.Copy(file, destFilePath, true);
            service.AddFile(destFilePath);
        }
    }
}
