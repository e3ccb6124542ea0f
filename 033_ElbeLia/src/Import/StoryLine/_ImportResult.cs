/*
 * Lower-case import outcome codes. success is first, so it is the default value.
 */
namespace ElbeLia.Import.StoryLine;

public enum _ImportResult
{
    success,
    failure,
    fileinuse,
    missingfeatures,
    storagefilenotsupported
}
