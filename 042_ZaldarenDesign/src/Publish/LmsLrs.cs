/*
 * Writes the LMS or LRS support files into a publish output folder for an HTML5 player. SaveToFile
 * checks the service mode, then takes one of two paths. The LMS path renders a launcher page from
 * a template, copies the lms helper folder and rewrites scormdriver.js with the standard's tokens;
 * for AICC it fills descriptor files at the output root, and for SCORM it fills imsmanifest.xml
 * there. The LRS path copies only scormdriver.js. Every copied file is registered through
 * service.AddFile, and the SCORM manifest's file list is built from service.Files, so player files
 * must be registered before this runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Zaldaren.Configuration;
using Zaldaren.Design.Publish.Player;
using static Zaldaren.Instances;
using Zaldaren.IO;
using Zaldaren.Player;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Xml;

namespace Zaldaren.Design.Publish;

public static class LmsLrs
{
	/// <summary>
	/// Launcher template name under the player root directory, used for every standard except AICC.
	/// </summary>
	public const string Html5SourceIndexFileName = "index_lms.html";
	private const string Html5AiccSourceIndexFileName = "index_lms_aicc.html";

	/// <summary>
	/// Throws on an empty path, a null service, or a frame-only, previewing or non-HTML5 service. A
	/// quiz is required unless the service is in ThreeSixty mode, and a null language is taken from
	/// the publish settings.
	/// </summary>
	public static void SaveToFile(IPlayerService service, string outputDirectoryPath, string title, ILmsData lmsData, INavigationSettings navigationSettings, LocalizedLanguages languages, Color backgroundColor, Color preloaderColor, IPlayerBrowserSettings playerBrowserSettings, IEnumerable<ILanguage> cultureInfos, LmsSaveOptions saveOptions = LmsSaveOptions.All, ILanguage language = null)
	{
		if (string.IsNullOrEmpty(outputDirectoryPath))
		{
			throw new ArgumentNullException("outputDirectoryPath");
		}
		if (service == null)
		{
			throw new ArgumentNullException("service");
		}
		if (service.FrameOnly)
		{
			throw new InvalidOperationException("SaveToFile does not support FrameOnly");
		}
		if (service.Previewing)
		{
			throw new InvalidOperationException("SaveToFile does not support Previewing");
		}
		if (!service.Html5)
		{
			throw new InvalidOperationException("Html5 is required");
		}
		if (lmsData?.Quiz == null && !service.ThreeSixty)
		{
			throw new ArgumentNullException("Quiz");
		}

		// Override language when not passed in but publishing settings language exist
		language ??= service.PublishSettings.Language;

		// The property pattern is false for a null lmsData, so LMS output wins whenever
		// ReportToLms is set and LRS files are considered only otherwise.
		if (lmsData is { ReportToLms: true })
		{
			// copy the lms data files
			var tokenReplacements = GetHtmlTokenReplacements(service, navigationSettings, languages, language, lmsData, backgroundColor, preloaderColor);
			CopyLmsSpecificFiles(service, outputDirectoryPath, title, lmsData, playerBrowserSettings, tokenReplacements, cultureInfos, saveOptions, language);
		}
		else if (lmsData?.LrsData?.ReportToLrs ?? service.ThreeSixty)
		{
			// Reached when the LRS flag is true or, if lmsData or its LrsData is null, when the
			// service is ThreeSixty. An LrsData whose ReportToLrs is false skips this even in
			// ThreeSixty mode, because ?? applies only to null.
			CopyLrsSpecificFiles(service, outputDirectoryPath, saveOptions);
		}
	}

	/// <summary>
	/// Uses the per-language course title only when each language goes to its own folder;
	/// CopyHtml5Launcher later adds __HTML5_HTML__ to the returned table.
	/// </summary>
	private static Hashtable GetHtmlTokenReplacements(IPlayerService service, INavigationSettings navigationSettings, LocalizedLanguages languages, ILanguage language, ILmsData lmsData, Color backgroundColor, Color preloaderColor)
	{
		var title = service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders ? lmsData.Course.GetTitleForLanguage(language) : lmsData.Course.Title;
		return PlayerHashHelper.GetHtmlHash(service, navigationSettings, languages, title, lmsData.Course.Description, backgroundColor, preloaderColor, false);
	}

	private static void CopyHtml5Launcher(IPlayerService service, ILmsData lmsData, string targetFilePath, string html5FileName, Hashtable tokenReplacements)
	{
		var sourceFileName = lmsData.Lms == LmsType.AICC ? Html5AiccSourceIndexFileName : Html5SourceIndexFileName;
		var sourceFile = Path.Combine(PlayerDirectoryNames.GetRootDirectoryPath(service), sourceFileName);

		// Hashtable.Add throws on an existing key, so a table that already holds __HTML5_HTML__
		// would make this call fail.
		tokenReplacements.Add("__HTML5_HTML__", html5FileName);

		Html.CopyFile(sourceFile, targetFilePath, tokenReplacements, Encoding.UTF8);
		service.AddFile(targetFilePath);
	}

	private static void CopyLrsSpecificFiles(IPlayerService service, string outputDirectoryPath, LmsSaveOptions saveOptions)
	{
		// LRS output needs only the driver script, and the name filter is applied in every
		// subfolder of content\lms as well.
		var copyFiles = new List<string> { "scormdriver.js" };
		var sourceDirectoryPath = Path.Combine(Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation()), "content\\lms");
		var targetDirectoryPath = Path.Combine(outputDirectoryPath, "lms");
		if ((saveOptions & LmsSaveOptions.Folder) != 0)
		{
			CopyFolder(service, sourceDirectoryPath, targetDirectoryPath, copyFiles);
		}
	}

	private static void CopyLmsSpecificFiles(IPlayerService service, string outputDirectoryPath, string title, ILmsData lmsData, IPlayerBrowserSettings playerBrowserSettings, Hashtable htmlTokenReplacements, IEnumerable<ILanguage> cultureInfos, LmsSaveOptions saveOptions, ILanguage language)
	{
		var fileNameBuilder = new ContentFileNameBuilder(service);
		// A separate table for the scormdriver.js tokens; it is later cleared and reused for each
		// root template.
		var tokenReplacements = new Hashtable();

		// create html5 launcher
		var html5Target = Path.Combine(outputDirectoryPath, ContentFileNameBuilder.LmsFileName);
		// Writing and registering the launcher first puts it in service.Files before the manifest
		// file list is built.
		CopyHtml5Launcher(service, lmsData, html5Target, fileNameBuilder.HtmlFileName, htmlTokenReplacements);

		// copy specific files to the lms folder (not needed in the root).
		var copyFiles = new List<string> { "aicccomm.html", "blank.html", "browsersniff.js", "goodbye.html", "scormdriver.js" };
		var sourceDirectoryPath = Path.Combine(Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation()), "content\\lms");
		var targetDirectoryPath = Path.Combine(outputDirectoryPath, "lms");
		if ((saveOptions & LmsSaveOptions.Folder) != 0)
		{
			// Must run before LocalizeTargetFolder, since CopyFolder overwrites files and would
			// replace the localized goodbye.html with the raw template.
			CopyFolder(service, sourceDirectoryPath, targetDirectoryPath, copyFiles);

			// localize the target folder (only the required files)
			LocalizeTargetFolder(service, sourceDirectoryPath, targetDirectoryPath);
		}

		// prepare tokens
		var lmsTitle = service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders ? lmsData.Course.GetTitleForLanguage(language) : lmsData.Course.Title;
		// An empty course title falls back to the title argument, and the lesson title does the
		// same below.
		if (string.IsNullOrEmpty(lmsTitle))
		{
			lmsTitle = title;
		}
		var lessonTitle = service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders ? lmsData.Lesson.GetTitleForLanguage(language) : lmsData.Lesson.Title;
		if (string.IsNullOrEmpty(lessonTitle))
		{
			lessonTitle = title;
		}
		// Combined output uses the shared identifier; otherwise the identifier for this language
		// is used, or an empty string.
		var lmsIdentifier = service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder ? lmsData.Course.Identifiers.Id : lmsData.Course.Identifiers[language, string.Empty];
		// Example: "101 Basics" becomes "_101 Basics" here and "_101_Basics" after the space
		// replacement, so the identifier starts with a letter or underscore as XML identifiers
		// require.
		if (!string.IsNullOrEmpty(lmsIdentifier) && !char.IsLetter(lmsIdentifier[0]))
		{
			lmsIdentifier = "_" + lmsIdentifier;
		}
		lmsIdentifier = lmsIdentifier.Replace(" ", "_"); // Not allowed characters
		var lessonIdentifier = service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders ? lmsData.Lesson.GetIdentifierForLanguage(language) : lmsData.Lesson.Identifier;
		if (!string.IsNullOrEmpty(lessonIdentifier) && !char.IsLetter(lessonIdentifier[0]))
		{
			lessonIdentifier = "_" + lessonIdentifier;
		}
		lessonIdentifier = lessonIdentifier.Replace(" ", "_"); // Not allowed characters
		string lmsType;
		// Maps the standard to the value written into __LMS_STANDARD__ in scormdriver.js, and any
		// unlisted type becomes AUTO. TinCan also receives course tokens, reusing the title as its
		// description and an empty JSON array of record stores.
		switch (lmsData.Lms)
		{
			case LmsType.AICC:
				lmsType = "AICC";
				break;
			case LmsType.Scorm1_2:
				lmsType = "SCORM";
				break;
			case LmsType.Scorm2004:
				lmsType = "SCORM2004";
				break;
			case LmsType.TinCan:
				lmsType = "TCAPI";
				tokenReplacements.Add("__TC_COURSE_ID__", lmsIdentifier);
				tokenReplacements.Add("__TC_COURSE_NAME__", lmsTitle);
				tokenReplacements.Add("__TC_COURSE_DESC__", lmsTitle);
				tokenReplacements.Add("__TC_RECORD_STORES__", "[]");
				break;
			case LmsType.Cmi5:
				lmsType = "CMI5";
				break;
			default:
				lmsType = "AUTO";
				break;
		}
		tokenReplacements.Add("__LMS_STANDARD__", lmsType);


		// Update scormdriver.js
		if ((saveOptions & LmsSaveOptions.Folder) != 0)
		{
			// Overwrites the plain copy made by CopyFolder with a token-filled one. The file is
			// already registered, so it is not added again.
			var sourceFileName = Path.Combine(sourceDirectoryPath, "scormdriver.js");
			var targetFileName = Path.Combine(targetDirectoryPath, "scormdriver.js");
			FileHelper.MakeWriteable(targetFileName);
			Html.CopyFile(sourceFileName, targetFileName, tokenReplacements);
		}

		// TinCan and cmi5 need only the driver; no descriptor or manifest is written for them.
		if (lmsData.Lms is LmsType.TinCan or LmsType.Cmi5)
		{
			return;
		}

		// Descriptor and manifest files go to the output root, so they are skipped unless the Root
		// option is set.
		if ((saveOptions & LmsSaveOptions.Root) == 0)
		{
			return;
		}

		// Picks the template folder. Any SCORM 2004 edition other than 2 or 3 selects the 4th, and
		// any other standard reaching here also takes the 2004 branch; e.g. Scorm2004 with
		// Edition3 uses scorm_2004_3rd.
		string contentSourceDirectoryName;
		if (lmsData.Lms == LmsType.AICC)
		{
			contentSourceDirectoryName = "aicc";
		}
		else if (lmsData.Lms == LmsType.Scorm1_2)
		{
			contentSourceDirectoryName = "scorm_1_2";
		}
		else
		{
			contentSourceDirectoryName = lmsData.ScormEdition == ScormEdition.Edition2 ? "scorm_2004_2nd" : lmsData.ScormEdition == ScormEdition.Edition3 ? "scorm_2004_3rd" : "scorm_2004_4th";
		}
		sourceDirectoryPath = Path.Combine(Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation()), "content\\" + contentSourceDirectoryName);
		targetDirectoryPath = outputDirectoryPath;

		// Copy the files for the content file
		if (lmsData.Lms == LmsType.AICC)
		{
			// Each AICC template has its own token set. Clearing between files also keeps
			// Hashtable.Add from throwing on the repeated _AUTHORING_TOOL_ key.
			tokenReplacements.Clear();
			tokenReplacements.Add("_AICC_URL_", lmsData.Course.AiccLaunchUrl);
			// An untracked quiz leaves the max and mastery scores empty.
			tokenReplacements.Add("_AICC_MAX_SCORE_", lmsData.Quiz.Track ? "100" : "");
			tokenReplacements.Add("_AICC_MASTERY_SCORE_", lmsData.Quiz.Track ? lmsData.Quiz.PassPercent.ToString() : "");
			tokenReplacements.Add("_AUTHORING_TOOL_", Zaldaren.Instances.ProductInformation.LmsPublishingProductName);
			tokenReplacements.Add("_OUTPUT_TYPE_", fileNameBuilder.ContentName);
			var targetFile = Path.Combine(targetDirectoryPath, "course.au");
			Html.CopyFile(Path.Combine(sourceDirectoryPath, "course.au"), targetFile, tokenReplacements);
			service.AddFile(targetFile);

			tokenReplacements.Clear();
			tokenReplacements.Add("_AICC_COURSE_CREATOR_", lmsData.Course.Creator);
			tokenReplacements.Add("_AICC_COURSE_ID_", lmsIdentifier);
			tokenReplacements.Add("_AICC_COURSE_TITLE_", lmsTitle);
			tokenReplacements.Add("_AICC_COURSE_DESCRIPTION_", lmsData.Course.Description);
			tokenReplacements.Add("_AUTHORING_TOOL_", Zaldaren.Instances.ProductInformation.LmsPublishingProductName);
			targetFile = Path.Combine(targetDirectoryPath, "course.crs");
			Html.CopyFile(Path.Combine(sourceDirectoryPath, "course.crs"), targetFile, tokenReplacements);
			service.AddFile(targetFile);

			tokenReplacements.Clear();
			tokenReplacements.Add("_AICC_COURSE_TITLE_", lmsTitle);
			tokenReplacements.Add("_AICC_DESCRIPTION_", lmsData.Course.Description);
			targetFile = Path.Combine(targetDirectoryPath, "course.des");
			Html.CopyFile(Path.Combine(sourceDirectoryPath, "course.des"), targetFile, tokenReplacements);
			service.AddFile(targetFile);

			targetFile = Path.Combine(targetDirectoryPath, "course.cst");
			// The .cst file has no tokens and is copied as is, overwriting any existing file.
			File.Copy(Path.Combine(sourceDirectoryPath, "course.cst"), targetFile, true);
			service.AddFile(targetFile);
		}
		else
		{
			// Copies the whole template folder unfiltered and registers every file, including the
			// schema files that the file list below leaves out.
			CopyFolder(service, sourceDirectoryPath, targetDirectoryPath);

			// create the manifest
			var duration = lmsData.Course.Duration;
			// Duration becomes an ISO 8601 duration, and empty or unparsable text counts as zero;
			// e.g. "01:30:15" gives PT1H30M15S and "abc" gives PT0H0M0S.
			if (string.IsNullOrEmpty(duration))
			{
				duration = "00:00:00";
			}
			TimeSpan ts;
			try
			{
				ts = TimeSpan.Parse(duration);
			}
			catch
			{
				ts = TimeSpan.Zero;
			}
			duration = string.Format("PT{0}H{1}M{2}S", ts.Hours, ts.Minutes, ts.Seconds);

			// Formatted with the invariant culture below, so 75.5 is written as "75.5" whatever
			// the machine's locale.
			float passPercent = lmsData.Quiz.PassPercent;

			tokenReplacements.Clear();
			tokenReplacements.Add("_LMS_TITLE_", XmlHelper.Encode(lmsTitle));
			tokenReplacements.Add("_LMS_DESCRIPTION_", XmlHelper.Encode(lmsData.Course.Description));
			tokenReplacements.Add("_LMS_ORG_TITLE_", XmlHelper.Encode(lmsTitle));
			tokenReplacements.Add("_LMS_ORG_IDENTIFIER_", XmlHelper.Encode(lmsTitle.Replace(" ", "_") + "_ORG")); // Some LMS's require the organization identifier be different than the item
			tokenReplacements.Add("_LMS_IDENTIFIER_", XmlHelper.Encode(lmsIdentifier));
			tokenReplacements.Add("_LMS_VERSION_", lmsData.Course.Version);
			tokenReplacements.Add("_LMS_SCO_TITLE_", XmlHelper.Encode(lessonTitle));
			tokenReplacements.Add("_LMS_SCO_IDENTIFIER_", XmlHelper.Encode(lessonIdentifier) + "_SCO");
			tokenReplacements.Add("_LMS_PASS_SCORE_", lmsData.Quiz.Track ? passPercent.ToString(CultureInfo.InvariantCulture) : "");
			tokenReplacements.Add("_LMS_RES_TITLE_", XmlHelper.Encode(lmsTitle.Replace(" ", "_") + "_RES"));
			tokenReplacements.Add("_LMS_KEYWORDS_", XmlHelper.Encode(lmsData.Course.Keywords));
			tokenReplacements.Add("_LMS_TYPICAL_TIME_", XmlHelper.Encode(duration));
			// With identifier "Quiz_1" the resource reference is "_Quiz_1_RES"; the underscore is
			// added even when the identifier already begins with one.
			tokenReplacements.Add("_OUTPUT_TYPE_RES_", "_" + XmlHelper.Encode(lmsIdentifier) + "_RES");
			var theseFiles = new StringBuilder();
			// When several languages are published into separate folders, service.Files also holds
			// the other languages' files, so only files under this output directory are listed.
			// Otherwise every registered file is listed.
			foreach (var file in service.Files)
			{
				// only localize what's in the output directory
				if (cultureInfos.Count() <= 1 || service.LanguageOutputType != LanguageOutputType.SeparatedIntoIndividualFolders || file.StartsWith(outputDirectoryPath + "\\", StringComparison.OrdinalIgnoreCase))
				{
					// Example: output C:\out and file C:\out\lms\blank.html give lms\blank.html,
					// written as lms/blank.html. A leading .\ from the relative path is stripped.
					var fileName = file;
					if (outputDirectoryPath.Length != 0)
					{
						// need to chop off the directory name of the index.html page
						fileName = PathHelper.GetRelativePath(outputDirectoryPath, file);
						// fix for ../ folders
						if (fileName.StartsWith(".\\", StringComparison.OrdinalIgnoreCase))
						{
							fileName = fileName.Substring(2);
						}
					}
					// Schema files (.dtd, .xsd) and the root imsmanifest.xml and metadata.xml are
					// left out; the name check matches those two files only at the output root.
					var extension = Path.GetExtension(fileName);
					if (string.Compare(extension, ".dtd", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(extension, ".xsd", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(fileName, "imsmanifest.xml", StringComparison.OrdinalIgnoreCase) != 0 && string.Compare(fileName, "metadata.xml", StringComparison.OrdinalIgnoreCase) != 0)
					{
						var theFile = $"<file href=\"{XmlHelper.Encode(fileName.Replace("\\", "/"))}\"/>"; // manifest requires / instead of \\
						if (theseFiles.Length != 0)
						{
							theFile = "\r\n" + theFile;
						}
						theseFiles.Append(theFile);
					}
				}
			}
			tokenReplacements.Add("_LMS_FILELIST_", theseFiles.ToString());
			// Only SCORM 2004 gets a metadata.xml, filled from the same tokens.
			Html.CopyFile(Path.Combine(sourceDirectoryPath, "imsmanifest.xml"), Path.Combine(targetDirectoryPath, "imsmanifest.xml"), tokenReplacements, Encoding.UTF8);
			if (lmsData.Lms == LmsType.Scorm2004)
			{
				Html.CopyFile(Path.Combine(sourceDirectoryPath, "metadata.xml"), Path.Combine(targetDirectoryPath, "metadata.xml"), tokenReplacements, Encoding.UTF8);
			}

			// clean up the manifest for empty elements
			if (string.IsNullOrEmpty(lmsData.Course.Description) || string.IsNullOrEmpty(lmsData.Course.Keywords) || string.IsNullOrEmpty(lmsData.Course.Version) || !lmsData.Quiz.Track)
			{
				var manifestFilePath = Path.Combine(targetDirectoryPath, "imsmanifest.xml");
				var document = new XmlDocument();
				document.Load(manifestFilePath);
				var manager = new XmlNamespaceManager(document.NameTable);
				// nm1 and nm2 are prefixes for these XPath queries only and bind to the package
				// and metadata namespaces of the chosen SCORM version.
				if (lmsData.Lms == LmsType.Scorm1_2)
				{
					manager.AddNamespace("nm1", "http://www.imsproject.org/xsd/imscp_rootv1p1p2");
					manager.AddNamespace("nm2", "http://www.imsglobal.org/xsd/imsmd_rootv1p2p1");
					manager.AddNamespace("adlcp", "http://www.adlnet.org/xsd/adlcp_rootv1p2");
				}
				else
				{
					manager.AddNamespace("nm1", "http://www.imsglobal.org/xsd/imscp_v1p1");
					manager.AddNamespace("nm2", "http://ltsc.ieee.org/xsd/LOM");
					manager.AddNamespace("imsss", "http://www.imsglobal.org/xsd/imsss");
				}
				if (string.IsNullOrEmpty(lmsData.Course.Description))
				{
					// SelectSingleNode means only the first matching element is removed.
					var xpath = "//nm1:manifest/nm1:metadata/nm2:lom/nm2:general/nm2:description";
					var node = document.SelectSingleNode(xpath, manager);
					if (node != null)
					{
						node.ParentNode.RemoveChild(node);
					}
				}
				if (string.IsNullOrEmpty(lmsData.Course.Keywords))
				{
					var xpath = "//nm1:manifest/nm1:metadata/nm2:lom/nm2:general/nm2:keyword";
					var node = document.SelectSingleNode(xpath, manager);
					if (node != null)
					{
						node.ParentNode.RemoveChild(node);
					}
				}
				if (string.IsNullOrEmpty(lmsData.Course.Version))
				{
					var xpath = "//nm1:manifest/nm1:metadata/nm2:lom/nm2:lifeCycle/nm2:version";
					var node = document.SelectSingleNode(xpath, manager);
					if (node != null)
					{
						node.ParentNode.RemoveChild(node);
					}
				}
				if (!lmsData.Quiz.Track)
				{
					// Untracked quizzes lose the mastery score in SCORM 1.2 or the sequencing
					// element in SCORM 2004.
					string xpath;
					if (lmsData.Lms == LmsType.Scorm1_2)
					{
						xpath = "//nm1:manifest/nm1:organizations/nm1:organization/nm1:item/adlcp:masteryscore";
					}
					else
					{
						xpath = "//nm1:manifest/nm1:organizations/nm1:organization/nm1:item/imsss:sequencing";
					}
					var node = document.SelectSingleNode(xpath, manager);
					if (node != null)
					{
						node.ParentNode.RemoveChild(node);
					}
				}
				// point to launcher.html if new window
				if (playerBrowserSettings.NewWindow)
				{
					// In new-window mode the first resource launches launcher.html instead of its
					// templated href.
					var node = document.SelectSingleNode("//nm1:manifest/nm1:resources/nm1:resource", manager);
					if (node != null)
					{
						node.Attributes["href"].Value = "launcher.html";
					}
				}
				// save
				var path = manifestFilePath;
				// Indents the output and leaves line breaks inside text as they are.
				var settings = new XmlWriterSettings
				{
					NewLineHandling = NewLineHandling.None,
					Indent = true
				};
				using (var writer = XmlWriter.Create(path, settings))
				{
					document.Save(writer);
				}
				if (lmsData.Lms == LmsType.Scorm2004)
				{
					var metadataFilePath = Path.Combine(targetDirectoryPath, "metadata.xml");
					var metadataDocument = new XmlDocument();
					metadataDocument.Load(metadataFilePath);
					// metadata.xml is queried without a namespace manager, so these paths match
					// only elements in no namespace.
					if (string.IsNullOrEmpty(lmsData.Course.Description))
					{
						var xpath = "//lom/general/description";
						var node = metadataDocument.SelectSingleNode(xpath);
						if (node != null)
						{
							node.ParentNode.RemoveChild(node);
						}
					}
					if (string.IsNullOrEmpty(lmsData.Course.Keywords))
					{
						var xpath = "//lom/general/keyword";
						var node = metadataDocument.SelectSingleNode(xpath);
						if (node != null)
						{
							node.ParentNode.RemoveChild(node);
						}
					}
					if (string.IsNullOrEmpty(lmsData.Course.Version))
					{
						var xpath = "//lom/lifeCycle/version";
						var node = metadataDocument.SelectSingleNode(xpath);
						if (node != null)
						{
							node.ParentNode.RemoveChild(node);
						}
					}
					metadataDocument.Save(metadataFilePath);
				}
			}
		}
	}

	/// <summary>
	/// Fills goodbye.html's {0} with a font list led by the player font and {1} with the player's
	/// passed text. Because string.Format is used, literal braces in the template must be doubled
	/// or a FormatException is thrown.
	/// </summary>
	private static void LocalizeTargetFolder(IPlayerService service, string source, string target)
	{
		//goodbye.html
		var source2 = Path.Combine(source, "goodbye.html");
		var target2 = Path.Combine(target, "goodbye.html");
		// Nothing is written when the template is missing. CopyFolder already registered
		// goodbye.html, so the rewritten file is not added again.
		if (File.Exists(source2))
		{
			var text = string.Empty;
			using (var reader = new StreamReader(source2))
			{
				text = new StringBuilder().Append(reader.ReadToEnd()).ToString();
				text = string.Format(text, service.PlayerFrameData.FontName + ", zaldaren, tahoma, arial", service.PlayerFrameData.GetKnownString(Enums.KnownPlayerString.Passed));
			}
			File.WriteAllText(target2, text);
		}
	}

	/// <summary>
	/// Copies recursively, creating each destination folder. A null or empty name list copies every
	/// file; otherwise only files whose lowercased name is in the list are copied, at every depth,
	/// e.g. ScormDriver.js matches "scormdriver.js". Subfolders are created even when none of their
	/// files match.
	/// </summary>
	private static void CopyFolder(IPlayerService service, string sourceFolder, string destFolder, List<string> fileNames = null)
	{
		if (!Directory.Exists(destFolder))
		{
			Directory.CreateDirectory(destFolder);
		}
		foreach (var file in Directory.GetFiles(sourceFolder).Where(filePath => fileNames == null || !fileNames.Any() || fileNames.Contains(Path.GetFileName(filePath.ToLower()))))
		{
			CopyFile(service, destFolder, file);
		}
		foreach (var folder in Directory.GetDirectories(sourceFolder))
		{
			var folderName = Path.GetFileName(folder);
			var destFolder2 = Path.Combine(destFolder, folderName);
			if (!Directory.Exists(destFolder2))
			{
				Directory.CreateDirectory(destFolder2);
			}
			CopyFolder(service, folder, destFolder2, fileNames);
		}
	}
	/// <summary>
	/// Overwrites any existing file and registers it with the service, which is how it reaches the
	/// manifest file list.
	/// </summary>
	private static void CopyFile(IPlayerService service, string destFolder, string file)
	{
		var text = Path.Combine(destFolder, Path.GetFileName(file));
		File.Copy(file, text, true);
		service.AddFile(text);
	}
}
