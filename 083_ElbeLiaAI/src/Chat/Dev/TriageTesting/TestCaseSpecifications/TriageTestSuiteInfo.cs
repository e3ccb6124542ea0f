namespace ElbeLia.AI.Chat.Dev.TriageTesting.TestCaseSpecifications;

/// <summary>
/// Display and persistence metadata for one JSON triage-test suite file.
/// </summary>
internal sealed class TriageTestSuiteInfo
{
    public TriageTestSuiteInfo(string fileName, string displayName, string fullPath)
    {
        FileName = fileName;
        DisplayName = displayName;
        FullPath = fullPath;
    }

    /// <summary>Physical file name only, without the container folder. Stored in case metadata.</summary>
    public string FileName { get; }

    public string DisplayName { get; }

    public string FullPath { get; }
}

/// <summary>
/// Result of persisting a triage-test suite to disk. <see cref="OutputOnly"/> is true when the
/// suite was written next to the running assembly instead of the source tree (read-only install).
/// </summary>
internal readonly struct TriageSuiteSaveResult
{
    public bool IsSuccess { get; }

    public bool OutputOnly { get; }

    public string Error { get; }

    /// <summary>
    /// The constructor is private so that results are built only through Saved and Failed, which
    /// keeps the flags and the error consistent with each other.
    /// </summary>
    private TriageSuiteSaveResult(bool isSuccess, bool outputOnly, string error)
    {
        IsSuccess = isSuccess;
        OutputOnly = outputOnly;
        Error = error;
    }

    /// <summary>
    /// A successful save always carries an empty Error, so callers can branch on IsSuccess alone.
    /// </summary>
    public static TriageSuiteSaveResult Saved(bool outputOnly)
    {
        return new TriageSuiteSaveResult(true, outputOnly, string.Empty);
    }

    /// <summary>
    /// A failed save always reports OutputOnly as false, since nothing was written.
    /// </summary>
    public static TriageSuiteSaveResult Failed(string error)
    {
        return new TriageSuiteSaveResult(false, false, error);
    }
}

/// <summary>
/// One triage test case paired with the suite file it lives in and its position in that suite.
/// </summary>
internal sealed class LoadedTriageTestCase
{
    /// <summary>
    /// The index is a position in the suite file's case list. It goes stale if that list is
    /// reordered or cases are inserted before it without reloading.
    /// </summary>
    public LoadedTriageTestCase(TriageTestCase testCase, string suiteFullPath, int indexInSuite)
    {
        Case = testCase;
        SuiteFullPath = suiteFullPath;
        IndexInSuite = indexInSuite;
    }

    public TriageTestCase Case { get; }

    /// <summary>Full path to the JSON suite file; the source of truth for persistence.</summary>
    public string SuiteFullPath { get; }

    /// <summary>Zero-based index of <see cref="Case"/> within that suite file's case list.</summary>
    public int IndexInSuite { get; }
}
