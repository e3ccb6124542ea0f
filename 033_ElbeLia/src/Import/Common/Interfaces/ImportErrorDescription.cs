using Zaldaren;
namespace ElbeLia.Import.Common.Interfaces;

public sealed class ImportErrorDescription
{
	public string Title { get; set; }

	public string ErrorMessage { get; set; }

	/// <summary>
	/// An empty or null message means the step succeeded.
	/// </summary>
	public bool Succeeded => string.IsNullOrEmpty(ErrorMessage);

	public bool SkipErrorMessageLinkProcessing { get; set; }

	/// <summary>
	///    This id maps to the locale id of the help url property that includes all the userguide
	///    localized urls per language version.
	/// </summary>
	public System.Nullable<InProductContentId> HelpUrl { get; set; }

	/// <summary>
	///    Tells the import operation that despite this error, import should continue.
	/// </summary>
	public bool SkipError { get; set; }
}
