/*
 * Imports an Engage interaction by running a helper executable in a separate process and turning
 * its output into a web-object shape on a slide. FetchSlideSelectionInfo runs the extraction and
 * keeps the result code, temp folder, output path and parsed properties in fields. Import later
 * reads those fields, so it must follow a fetch on the same instance. The static Import entry
 * point does both steps in one call, and the error methods map the stored result code to resource
 * strings.
 */
using System;
using System.Collections.Generic;
using ElbeLia.Import.Common.Interfaces;
using ElbeLia.Shapes;
using static Zaldaren.Instances;
using System.Diagnostics;
using System.IO;
using Zaldaren.Design;
using ElbeLia.Slides;
using Zaldaren.IO;
using Zaldaren.Resources;
using ElbeLia.Import.Common;
using Zaldaren.Utility;
using Zaldaren.Windows;
using Zaldaren.Threading;
using Zaldaren.EngageImport;
using Newtonsoft.Json;
using static Zaldaren.Design.Instances;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Timeline.Model;
using Zaldaren;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Import.Engage;

public sealed class EngageImporter : IImportProvider, IImportErrorProcessor
{
	/// <summary>
	/// Static, so shared by every instance: these hold the Engage version reported by the most
	/// recent successful extraction in any importer.
	/// </summary>
	private static int engageVersionMajor = 0;
	private static int engageVersionMinor = 0;
	private string engageoutputpath = string.Empty;
	private string tempfolder;
	private string errordetails = string.Empty;
	/// <summary>
	/// Set from the helper process's exit code on each run, and every later step branches on it.
	/// </summary>
	private EngageImportResult automationresult;
	private string interactionfile = string.Empty;
	private IEngageAutomationResultProperties resultProperties = null;
	/// <summary>
	/// Major and minor file version of the entry assembly, passed to the helper as arguments.
	/// </summary>
	private int versionmajor;
	private int versionminor;

	public event ContinuationEventHandler ContinuationError;

	InProductContentId IImportProvider.InProductContentId
	{
		get { return InProductContentId.EngageImport; }
	}

	/// <summary>
	/// A title and message are filled in only for Failure. Other results return an empty
	/// description.
	/// </summary>
	public ImportErrorDescription ProcessContinuationError(object errorState, bool allowContinue)
	{
		var ied = new ImportErrorDescription();
		if (automationresult == EngageImportResult.Failure)
		{
			ied.Title = Resources.EngageImport_ErrorCouldNotImport;
			ied.ErrorMessage = Resources.EngageImport_ErrorCouldNotImportMessage;
		}

		return ied;
	}

	public ImportErrorDescription ProcessFetchCompleteErrorStatus(string filename, object errorState)
	{
		var ied = new ImportErrorDescription();

		// With a null error state an empty description is returned whatever the result. With a
		// non-null one, Success and any result not listed below also give an empty description.
		if (errorState != null)
		{
			if (automationresult == EngageImportResult.NotCompatible)
			{
				ied.Title = Resources.EngageImport_ErrorNotCompatible;
				ied.ErrorMessage = Resources.EngageImport_IncompatibleVersionOfEngage;
			}
			else if (automationresult == EngageImportResult.NotInstalled)
			{
				ied.Title = Resources.EngageImport_ErrorEngageNotInstalled;
				ied.ErrorMessage = Resources.EngageImport_ErrorEngageNotInstalledMessage;
			}
			else if (automationresult == EngageImportResult.Failure)
			{
				ied.Title = Resources.EngageImport_ErrorImportingFromEngage;
				ied.ErrorMessage = Resources.EngageImport_ErrorImportingMessage;
			}
			else if (automationresult == EngageImportResult.InvalidProject)
			{
				ied.Title = Resources.EngageImport_InvalidProject;
				ied.ErrorMessage = Resources.EngageImport_InvalidProjectMessage;
			}
		}
		return ied;
	}

	public ImportErrorDescription ProcessImportCompleteErrorStatus(string filename, object errorState, bool cancelled)
	{
		return new ImportErrorDescription();
	}

	public void PrepareForImport(ImportContext context)
	{ }

	public bool SupportsCancel(ImportOperation operation)
	{
		switch (operation)
		{
			case ImportOperation.Thumbnails:
				return false;

			case ImportOperation.Import:
				return true;

			default:
				return false;
		}
	}

	public IImportViewData FetchSlideSelectionInfo(string filename, IProgress progress)
	{
		progress.SetProgressType(ProgressType.ProgressBar);
		progress.SetStatusMessage(Resources.EngageImport_ReadingProject);

		this.interactionfile = filename;

		SetVersion();

		// Both fields are passed as out arguments, so ExtractFromEN writes them directly. The
		// output path may then be replaced by the one the helper reports.
		ExtractFromEN(out tempfolder, out engageoutputpath);

		if (automationresult == EngageImportResult.Success)
		{
			// When the helper reported fonts, the result properties object itself is handed to the
			// command, since it also acts as the font source.
			if (this.resultProperties.FontsInUse.Length > 0)
			{
				CommandList.GetCommand("CheckMissingFonts").Execute(new object[] { resultProperties });
			}
			return new EngageImportViewData(this.resultProperties.ThumbPath);
		}

		return ImportViewData.Failure(this.automationresult);
	}

	public object Import(ImportArgs args, IProgress progress)
	{
		progress.SetProgressType(ProgressType.ProgressBar);

		// Uses the state left by FetchSlideSelectionInfo rather than extracting again. If that
		// fetch did not succeed, nothing is created.
		var result = ImportInteractionFromCommonUI(args.Filename, args.Context.ImportedScene, args.CurrentShape);

		Analytics.Track("engage-imported", new Dictionary<string, object>
		{
			["engage-import-result"] = result.ToHumanReadableString(),
		});

		// The outcome is only reported to analytics, and callers always get null.
		return null;
	}

	public bool NotifyContinuationError(object yourerrorcode)
	{
		// Without any subscriber this returns true, which ends the loop in ExtractFromEN. A
		// handler that leaves Cancel false makes the extraction run again.
		if (ContinuationError != null)
		{
			var ce = new ContinuationCancelEventArgs(yourerrorcode);
			ContinuationError(this, ce);
			return ce.Cancel;
		}

		return true;
	}

	private void SetVersion()
	{
		var info = FileVersionInfo.GetVersionInfo(Zaldaren.Configuration.AssemblyEx.GetEntryAssemblyLocation());
		versionmajor = info.FileMajorPart;
		versionminor = info.FileMinorPart;
	}

	private EngageImportResult ImportInteractionFromCommonUI(string interactionFile, IScene scene, IEngageWebObjectShape currentShape)
	{
		if (automationresult == EngageImportResult.Success)
		{
			// The temp folder is deleted right after content is created, so a second Import after
			// the same fetch finds no folder and creates nothing.
			if (Directory.Exists(tempfolder))
			{
				CreateStorylineContent(interactionFile, scene, currentShape);
				DirectoryUtils.TryDeleteDirectory(tempfolder);
			}
		}
		return automationresult;
	}

	private void CreateStorylineContent(string interactionFile, IScene scene, IEngageWebObjectShape currentShape, EngageImportProperties properties = null)
	{
		var thumbpath = this.resultProperties.ThumbPath;

		// With an existing shape only its output, thumbnail and interaction file are refreshed.
		// Otherwise a new slide and a shape sized to it are built, in the passed scene or the
		// current project's scene.
		if (currentShape != null)
		{
			currentShape.UpdateOutput(engageoutputpath);
			currentShape.UpdateThumbnail(thumbpath);
			currentShape.UpdateInteraction(interactionFile);
		}
		else
		{
			scene ??= StoryFile.CurrentProject.Scene;
			ISlides cm = scene.Slides;
			var slide = new exZoomPanSlideBase(cm);
			string url = engageoutputpath;

			var size = slide.Size;
			var shape = ShapeFactory.Create<EngageWebObjectShape>(shape =>
			{
				shape.Initialize(slide, url, size, interactionFile);
			});
			shape.UpdateThumbnail(thumbpath);
			shape.EngageVersionMajor = engageVersionMajor;
			shape.EngageVersionMinor = engageVersionMinor;

			// Navigation buttons are hidden only for Engage major version 3 or later whose
			// presentation mode is none. For example, version 2 keeps them whatever the mode.
			if (shape.EngageVersionMajor > 2)
			{
				if (this.resultProperties.IsPresentationModeNone)
				{
					slide.HasNextButton = false;
					slide.HasPreviousButton = false;
				}
			}
			if (properties != null)
			{
				// Each finish-button setting maps to a next-slide option, and a value outside the
				// three cases leaves the shape's option as it was.
				switch (properties.FinishButtonVisibility)
				{
					case FinishButtonVisibility.DoNotShow:
						shape.NextSlideButtonOption = Zaldaren.Enums.ShowNextSlideButtonOptions.Never;
						break;

					case FinishButtonVisibility.ShowAlways:
						shape.NextSlideButtonOption = Zaldaren.Enums.ShowNextSlideButtonOptions.Always;
						break;

					case FinishButtonVisibility.UponCompletion:
						shape.NextSlideButtonOption = Zaldaren.Enums.ShowNextSlideButtonOptions.WhenComplete;
						break;
				}

				shape.NextSlideText = properties.FinishButtonLabel;

				shape.Slide.Name = properties.SlideTitle ?? string.Empty;
			}
		}
	}

	//Called via PowerPoint
	private EngageImportResult ImportInteractionFromPPT(string interactionFile, IScene scene)
	{
		this.interactionfile = interactionFile;
		SetVersion();
		// Unlike the UI path, extraction and content creation run in one call, with no selection
		// step between them.
		ExtractFromEN(out tempfolder, out engageoutputpath);
		if (automationresult == EngageImportResult.Success)
		{
			if (Directory.Exists(tempfolder))
			{
				CreateStorylineContent(interactionFile, scene, null);
				DirectoryUtils.TryDeleteDirectory(tempfolder);
			}
		}
		return automationresult;
	}

	private void ExtractFromEN(out string tempFolder, out string engageOutputPath)
	{
		// The helper's exit code is the import result, and its details are written as JSON to a
		// temp file named in the arguments.
		string enImporterPath = HelperProcessLocator.FindNetFrameworkExePath("Zaldaren.EngageImport.Subprocess.exe");
		var tempdir = PathHelper.GetTempFolder();
		tempFolder = tempdir.FullName;
		// The out parameters refer to the caller's fields, so the output path assigned after a
		// successful run below lands in this same storage.
		engageOutputPath = tempFolder;

		var retry = false;

		// The loop ends after any non-Failure result, or after a Failure when
		// NotifyContinuationError returns true. Otherwise the helper runs again with a fresh
		// result file.
		while (!retry)
		{
			var importResultPath = PathHelper.GetTempFileName();

			using (var process = new Process())
			{
				process.StartInfo = new ProcessStartInfo(enImporterPath)
				{
					UseShellExecute = false,
					CreateNoWindow = true
				};

				// ArgumentList passes each value as its own argument, so paths with spaces reach
				// the helper intact, and null values are sent as empty strings.
				foreach (var argument in new[] { "import", interactionfile ?? string.Empty, engageOutputPath ?? string.Empty, "4", versionmajor.ToString(), versionminor.ToString(), importResultPath ?? string.Empty })
				{
					process.StartInfo.ArgumentList.Add(argument);
				}

				process.Start();

				process.WaitForExit();

				// The exit code is cast straight to the enum, so the helper's codes must match its
				// values.
				automationresult = (EngageImportResult) process.ExitCode;

				if (automationresult == EngageImportResult.Success)
				{
					// The result file is read only on success; on other results it is just
					// deleted.
					var importResult = JsonConvert.DeserializeObject<ImportResultRecord>(File.ReadAllText(importResultPath));
					FileHelper.TryDelete(importResultPath);

					engageoutputpath = importResult.EngageOutputPath;
					var encodedPropertiesXml = importResult.PropertiesXml;
					errordetails = importResult.ErrorDetails;

					engageVersionMajor = importResult.EngageMajorVersion;
					engageVersionMinor = importResult.EngageMinorVersion;
					resultProperties = new EngageAutomationPropertiesDeserializer().Read(encodedPropertiesXml);
				}
				else
				{
					FileHelper.TryDelete(importResultPath);
				}

				if (automationresult == EngageImportResult.Failure)
				{
					var res = NotifyContinuationError(automationresult);

					if (res)
					{
						retry = true;
					}
					continue;
				}

				retry = true;
			}
		}

		// On any final result other than Success the temp folder is removed, so later steps find
		// no folder.
		if (automationresult != EngageImportResult.Success)
		{
			DirectoryUtils.TryDeleteDirectory(tempFolder);
		}
	}

	public static EngageImportResult Import(string engageFile, IScene scene)
	{
		var instance = new EngageImporter();
		return instance.ImportInteractionFromPPT(engageFile, scene);
	}

	/// <summary>
	/// Newtonsoft maps the helper's JSON fields onto these positional properties by name.
	/// </summary>
	public record ImportResultRecord(string EngageOutputPath, string PropertiesXml, string ErrorDetails, int EngageMajorVersion, int EngageMinorVersion);
}
