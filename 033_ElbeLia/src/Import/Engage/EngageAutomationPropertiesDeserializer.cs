/*
 * Turns the helper process's Base64-encoded XML result into a read-only set of import properties.
 * Read decodes and parses the text once, then three readers each take the first matching element
 * found anywhere in the tree. When an element is absent, they fall back to an empty string, an
 * empty array or false. The nested result class is also a font source, so the importer can pass it
 * straight to the missing-font check.
 */
using static Zaldaren.Design.Instances;
using Zaldaren.EngageImport;
using Zaldaren.Text;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ElbeLia.Import.Engage;

internal sealed class EngageAutomationPropertiesDeserializer
{
	private static class NodeName
	{
		public const string Thumb = "thumb";
		public const string FontsInUse = "fonts_in_use";
		public const string PresentationMode = "presentation_mode";
	}

	private const char fontsNodeValueSeparator = ',';
	private const string nonePresentationMode = "none";

	public IEngageAutomationResultProperties Read(string rawResponse)
	{
		// If the decoded text is not well-formed XML, XDocument.Parse throws and no result is
		// built.
		var encodedResultDocument = XDocument.Parse(Base64.Decode(rawResponse));

		return new EngageAutomationResultProperties(
			thumbPath: ReadThumbPath(encodedResultDocument),
			fontsInUse: ReadFontsInUse(encodedResultDocument),
			isPresentationModeNone: ReadIsPresentationModeNone(encodedResultDocument));
	}

	#region Private methods

	private string ReadThumbPath(XDocument resultDocument)
	{
		var thumbNode = resultDocument.Descendants(NodeName.Thumb).FirstOrDefault();
		return thumbNode is not null
			? thumbNode.Value
			: string.Empty;
	}

	private string[] ReadFontsInUse(XDocument resultDocument)
	{
		var fontsNode = resultDocument.Descendants(NodeName.FontsInUse).FirstOrDefault();
		return fontsNode is not null
			? fontsNode.Value.Split(fontsNodeValueSeparator)
			: Array.Empty<string>();
	}

	private bool ReadIsPresentationModeNone(XDocument resultDocument)
	{
		var presentationModeNode = resultDocument.Descendants(NodeName.PresentationMode).FirstOrDefault();
		// Ordinal, case-sensitive comparison, so only the exact text "none" counts.
		return presentationModeNode is not null && presentationModeNode.Value == nonePresentationMode;
	}

	#endregion

	private sealed class EngageAutomationResultProperties : IEngageAutomationResultProperties, Zaldaren.Design.IFontSource
	{
		public string ThumbPath { get; private set; }

		public string[] FontsInUse { get; private set; }

		public bool IsPresentationModeNone { get; private set; }

		public EngageAutomationResultProperties(string thumbPath, string[] fontsInUse, bool isPresentationModeNone)
		{
			ThumbPath = thumbPath;
			FontsInUse = fontsInUse;
			IsPresentationModeNone = isPresentationModeNone;
		}

		/// <summary>
		/// Hands out the same array as FontsInUse as the list of font faces.
		/// </summary>
		IEnumerable<string> Zaldaren.Design.IFontSource.GetFontFaces() => FontsInUse;

		public void ReplaceFont(string oldFontName, string newFontName)
		{ /* We do not need to replace the font from the passed instance */ }
	}
}
