using System;
using System.IO.Packaging;

namespace Zaldaren.CloudProjects;

/// <summary>
/// Classifies the parts of a project package.
///
/// Media — the parts in the story's media folder — is content-addressed individually: almost all of
/// a project's bytes, and usually unchanged between saves. Everything else — slides, themes,
/// strings, settings — is structure, and travels as a structure bundle.
/// </summary>
public static class CloudPartClassifier
{
	// OPC spells media parts "/story/media/file.png"; the leading slash is trimmed, so the same name
	// without it matches too.
	private const string MediaPathPrefix = "story/media/";

	/// <summary>
	/// True for media parts — blob-cached. <paramref name="partName"/> is the part's serialized
	/// name, with or without a leading slash.
	/// </summary>
	public static bool IsMediaPart(string partName) =>
		partName.TrimStart('/').StartsWith(MediaPathPrefix, StringComparison.OrdinalIgnoreCase);

	/// <summary>True for media parts — blob-cached; everything else goes in the structure bundle.</summary>
	public static bool IsMediaPart(PackagePart part) => IsMediaPart(part.Uri.ToString());
}
