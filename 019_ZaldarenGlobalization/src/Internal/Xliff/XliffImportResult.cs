namespace Zaldaren.Globalization.Internal.Xliff;

/// <param name="Applied">
///     Whether the changes have been applied. This is the case if the XLIFF ID attributes of the given translation units
///     did all match with the current XLIFF ID attributes of the translation unit providers.
/// </param>
public record XliffImportResult(string XliffVersion, string SourceLanguageCode, string TargetLanguageCode, bool Applied);
