/*
 * Changes the process working directory and keeps the process-level Path variable in step. The new
 * Path is built before the switch. The old directory's entry is dropped when it leads the
 * variable, and the new directory is put at the front unless it is already listed.
 */
using System;
using System.IO;

namespace Zaldaren.Configuration;

/// <summary>
/// Provides working directory helpers
/// </summary>
public static class WorkingDirectoryHelper
{
    private const string PathVarName = "Path";

    /// <summary>
    /// Sets the working directory
    /// </summary>
    /// <param name="newWorkingDirectory">The path of the new working directory</param>
    public static void SetWorkingDirectory(string newWorkingDirectory)
    {
        var currentWorkingDirectory = Directory.GetCurrentDirectory();
        // Must run before SetCurrentDirectory, because GetNewPathVar needs the directory being
        // left in order to strip its entry.
        var newPathVariable = GetNewPathVar(newWorkingDirectory, currentWorkingDirectory);
        Environment.SetEnvironmentVariable(PathVarName, newPathVariable);

        Directory.SetCurrentDirectory(newWorkingDirectory);
    }

    /// <summary>
    /// Gets the current working directory
    /// </summary>
    /// <returns>The working directory</returns>
    public static string GetWorkingDirectory() => Directory.GetCurrentDirectory();

    private static string GetNewPathVar(string newWorkingDirectory,
        string currentWorkingDirectory)
    {
        var currentPathVariable = Environment.GetEnvironmentVariable(PathVarName);
        var newWorkingDirectoryPath = $"{newWorkingDirectory};";
        if (string.IsNullOrEmpty(currentPathVariable))
        {
            return newWorkingDirectoryPath;
        }

        var currentWorkingDirectoryPath = $"{currentWorkingDirectory};";
        // Example: with Path "C:\old;C:\bin", moving from C:\old to C:\new trims Path to "C:\bin"
        // and then returns "C:\new;C:\bin". Matching ignores case.
        var trimmedCurrentPathVariable = currentPathVariable.StartsWith(currentWorkingDirectoryPath, StringComparison.OrdinalIgnoreCase)
            ? currentPathVariable[currentWorkingDirectoryPath.Length..]
            : currentPathVariable;

        // The match includes the trailing semicolon, so an entry found elsewhere keeps its place
        // and is not added twice.
        return trimmedCurrentPathVariable.IndexOf(newWorkingDirectoryPath, StringComparison.OrdinalIgnoreCase) <= -1
            ? $"{newWorkingDirectoryPath}{trimmedCurrentPathVariable}"
            : trimmedCurrentPathVariable;
    }
}
