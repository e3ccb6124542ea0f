/*
 * Writes an image edit to disk for later inspection: SaveRequest makes a fresh folder, decodes
 * each base image from its data URI, writes a prompt.txt summary and hands back the folder. That
 * folder is then passed to SaveNote and SaveResults, which return at once when it is null, so one
 * failed folder quietly turns off every later save for that request. CreateRunName gives a name
 * that, put on the request, gathers its folders under one parent folder.
 */
using Convert = System.Convert;
using Environment = System.Environment;
using File = System.IO.File;
using System.IO;
using System.Linq;
using System.Threading;
using System;
using Serilog;
using Zaldaren.ThreeSixty.Model;
using ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Models;
using System.Collections.Generic;

namespace ElbeLia.AI.Chat.Workflows.ImageEditWorkflow.Helpers;

// Keeps what was sent to the model and what came back, in a folder under the temp folder. A
// failure to save is logged and leaves the request alone.
internal static class ImageEditRequestFiles
{
	private static string Root => Path.Combine(Path.GetTempPath(), "Zaldaren", "AiImageEdit");
	private const string RunTimeFormat = "yyyyMMdd-HHmmss";
	private const string FolderTimeFormat = "yyyyMMdd-HHmmss-fff";
	private const string RequestTimeFormat = "HHmmss-fff";
	/// <summary>
	/// Shared by every call and raised with Interlocked, so folders made in the same millisecond
	/// still get different names; it is written with at least three digits, e.g. 7 becomes 007.
	/// </summary>
	private static int folderCount;

	private const string PromptFileName = "prompt.txt";
	private const string ResultFileName = "result";
	private const string Base64Marker = ";base64,";
	private const string PngExtension = ".png";
	private const string JpegExtension = ".jpg";

	public static string CreateRunName() => DateTime.Now.ToString(RunTimeFormat, System.Globalization.CultureInfo.InvariantCulture);

	private static string? CreateFolder(string? runName, string? label, ILogger logger)
	{
		var count = Interlocked.Increment(ref folderCount).ToString("D3", System.Globalization.CultureInfo.InvariantCulture);
		// Null or empty parts are dropped so no stray dash remains; without a run name the stamp
		// carries the date down to milliseconds, and inside a run only the time of day, e.g. a run
		// folder holding HHmmss-fff-012-crop.
		var name = string.Join("-", new[] { DateTime.Now.ToString(runName is null ? FolderTimeFormat : RequestTimeFormat, System.Globalization.CultureInfo.InvariantCulture), count, label }
			.Where(part => !string.IsNullOrEmpty(part)));
		var folder = runName is null ? Path.Combine(Root, name) : Path.Combine(Root, runName, name);
		try
		{
			// Succeeds too when the folder already exists.
			Directory.CreateDirectory(folder);
			return folder;
		}
		catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
		{
			logger.Warning(exception, "A folder for the image edit could not be made at {Folder}", folder);
			return null;
		}
	}

	// Keeps a note and the images that go with it in the given folder.
	public static void SaveNote(string? folder, string fileName, string text, IReadOnlyDictionary<string, string> images, ILogger logger)
	{
		if (folder is null)
			return;
		try
		{
			// Images are written before the note, so a bad image stops the note from being
			// written.
			foreach (var (pixelsFileName, dataUri) in images)
				SaveDataUri(dataUri, Path.Combine(folder, pixelsFileName));
			File.WriteAllText(Path.Combine(folder, fileName), text);
		}
		catch (Exception exception) when (exception is IOException or UnauthorizedAccessException or FormatException)
		{
			logger.Warning(exception, "A note on the image edit could not be saved to {Folder}", folder);
		}
	}

	// Keeps the request and the images, before they are sent; returns the folder for the result.
	public static string? SaveRequest(AiConnectImageEditRequest request, ImageEditWorkflowRequest workflowRequest, ImageEditPrompt prompt, ILogger logger)
	{
		var folder = CreateFolder(workflowRequest.RunName, workflowRequest.Label, logger);
		if (folder is null)
			return null;

		// The first image is the picture to be edited, and one mask follows for each change.
		var changeTags = workflowRequest.PromptRequest;
		var kinds = new[] { "picture" }.Concat(changeTags.Changes.Select(_ => "mask")).ToArray();

		try
		{
			// Base images beyond the picture and its masks are named just imageN, e.g. with two
			// changes and four images: image1-picture, image2-mask, image3-mask, image4.
			for (var index = 0; index < request.BaseImages.Length; index++)
				SaveDataUri(request.BaseImages[index], Path.Combine(folder, index < kinds.Length ? $"image{index + 1}-{kinds[index]}" : $"image{index + 1}"));
			File.WriteAllText(Path.Combine(folder, PromptFileName), Describe(request, changeTags, prompt));
			return folder;
		}
		catch (Exception exception) when (exception is IOException or UnauthorizedAccessException or FormatException)
		{
			logger.Warning(exception, "The image edit request could not be saved to {Folder}", folder);
			return null;
		}
	}

	public static void SaveResults(string? folder, IReadOnlyList<byte[]> images, ILogger logger)
	{
		if (folder is null)
			return;
		try
		{
			for (var index = 0; index < images.Count; index++)
			{
				// One image is saved as result, several as result-1, result-2 and so on.
				var fileName = images.Count is 1 ? ResultFileName : $"{ResultFileName}-{index + 1}";
				// Anything not starting with the PNG signature is saved as .jpg, whatever its real
				// format.
				var extension = images[index].AsSpan().StartsWith(PngSignature) ? PngExtension : JpegExtension;
				File.WriteAllBytes(Path.Combine(folder, fileName + extension), images[index]);
			}
		}
		catch (Exception exception) when (exception is IOException or UnauthorizedAccessException)
		{
			logger.Warning(exception, "The edited image could not be saved to {Folder}", folder);
		}
	}

	// A PNG starts with the same four bytes whatever is written after them.
	private static readonly byte[] PngSignature = { 0x89, 0x50, 0x4E, 0x47 };

	/// <summary>
	/// Settings come first, with Versions shown as at least 1, then both prompt forms and one line
	/// per change; ChangeTags is read by each change's position, so it needs at least as many
	/// entries as Changes.
	/// </summary>
	private static string Describe(AiConnectImageEditRequest request, ImageEditPromptRequest promptRequest, ImageEditPrompt prompt)
	{
		var changeTags = promptRequest.ChangeTags;
		var lines = new List<string>
		{
			$"Model: {request.ModelId}",
			$"Prompt expansion: {request.PromptExpansion}",
			$"Versions: {Math.Max(1, request.Count)}",
			$"Resolution: {request.ImageResolution}",
			$"Transparent: {(request.ProduceTransparentImage ? "yes" : "no")}",
			string.Empty,
			"Prompt, as sent:",
			request.ImagePrompt,
			string.Empty,
			"Prompt, one line per rule:",
			prompt.Instruction,
			string.Empty,
			"What the author asked for:"
		};
		lines.AddRange(promptRequest.Changes.Select((change, index) => $"{changeTags[index]} mask: {change.Change}"));
		return string.Join(Environment.NewLine, lines.ToArray());
	}

	// The images are base 64 data URIs; the media type before the data picks the extension.
	private static void SaveDataUri(string dataUri, string pathWithoutExtension)
	{
		var start = dataUri.IndexOf(Base64Marker, StringComparison.Ordinal);
		if (start < 0)
			throw new FormatException("The image is not a base64 data URI.");
		// Only the text before the marker is checked, e.g. data:image/png gives .png and any other
		// media type .jpg; bad base 64 throws FormatException, which the callers catch.
		var extension = dataUri.AsSpan(0, start).ToString().EndsWith("png", StringComparison.OrdinalIgnoreCase)
			? PngExtension
			: JpegExtension;
		File.WriteAllBytes(pathWithoutExtension + extension, Convert.FromBase64String(dataUri[(start + Base64Marker.Length)..]));
	}
}
