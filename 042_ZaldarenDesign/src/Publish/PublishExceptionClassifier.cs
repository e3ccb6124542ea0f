/*
 * Turns a publish exception into a formatted hint telling the user how to resolve it, or into null
 * when none applies. GetUserResolution unwraps a slide-wrapped exception and maps its type or
 * Win32 error code to a resource format string. It then pulls a quoted path from the message and,
 * for lock-type errors, names the process holding the file. IsUserActionable is true only when
 * that yields non-blank text.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.ThreeSixty.Model;
using Zaldaren.Diagnostics;
using static Zaldaren.Instances;
using Zaldaren.Utility;
using static Zaldaren.Design.Properties.Resources;

namespace Zaldaren.Design.Publish;

public static class PublishExceptionClassifier
{
    private const string PathRegEx = "'(.+)'";

    public static string GetUserResolution(Exception userException)
    {
        if (userException == null)
        {
            return null;
        }

        // Only one level is unwrapped, and a slide exception without an inner exception is
        // classified as itself.
        var ex = userException is IPublishSlideException && userException.InnerException != null
            ? userException.InnerException
            : userException;

        try
        {
            // Order matters: the IOException subclasses must match before the general IOException
            // arms, and the disk-full check must come before the code-based arm. That arm keeps
            // the low 16 bits of HResult, where the Win32 code sits, e.g. 0x80070020 & 0xFFFF =
            // 32.
            var resolutionResourceKey = ex switch
            {
                FileNotFoundException => PublishResolutionFileNotFound,
                DirectoryNotFoundException => PublishResolutionDirectoryNotFound,
                DriveNotFoundException => PublishResolutionDriveNotFound,
                PathTooLongException => PublishResolutionPathTooLong,
                UnauthorizedAccessException => PublishResolutionUnauthorizedAccess,
                IOException ioEx when ioEx.IsDiskFull() => PublishResolutionNotEnoughDiskSpace,
                IOException ioEx => (ioEx.HResult & 0xFFFF) switch
                {
                    2 => PublishResolutionFileNotFound, // ERROR_FILE_NOT_FOUND
                    5 => PublishResolutionUnauthorizedAccess, // ERROR_ACCESS_DENIED
                    14 => PublishResolutionOutOfMemory, // ERROR_OUTOFMEMORY
                    32 => PublishResolutionUnauthorizedAccess, // ERROR_SHARING_VIOLATION
                    53 => PublishResolutionNetworkPathNotFound, // ERROR_BAD_NETPATH
                    80 => PublishResolutionFileAlreadyExists, // ERROR_FILE_EXISTS
                    123 => PublishResolutionFileAlreadyExists, // ERROR_INVALID_NAME
                    _ => null
                },
                ReviewItemSoftDeletedException => ReviewItemSoftDeletedErrorMessage,
                ReviewItemAccessDeniedException => ReviewItemAccessDeniedErrorMessage,
                ReviewItemUnownedException => ReviewItemUnownedErrorMessage,
                ReviewItemUnknownException => ReviewItemUnknownErrorMessage,
                _ => null
            };

            // May be null when the message holds no quoted text; the surrounding quotes are removed,
            // e.g. C:\a.txt.
            var path = ParsePath(ex.Message);

            var lockingMessage = string.Empty;
            if (IsFileLockedException(ex))
            {
                // Item1 of the returned tuple is used as the process name. A blank name leaves
                // lockingMessage empty.
                var lockingProcessName = FileLockHelper.FindLockingProcess(path).Item1;
                if (!string.IsNullOrWhiteSpace(lockingProcessName))
                {
                    lockingMessage = string.Format(PublishResolutionUnauthorizedAccessLockedBy, lockingProcessName);
                }
            }

            // The path fills format argument 0 and the lock message argument 1. When either is
            // empty, the gap left behind can form a double space, which is collapsed in a single
            // pass before the ends are trimmed.
            return string.IsNullOrWhiteSpace(resolutionResourceKey)
                ? null
                : string.Format(resolutionResourceKey, path, lockingMessage)
                    .Replace("  ", " ", StringComparison.Ordinal)
                    .Trim();
        }
        catch (Exception unhandledException)
        {
            // Any failure while classifying, such as in formatting, is reported in the background
            // and becomes null, so callers treat the exception as not user-actionable.
            ErrorReporter.SendSilentlyAsync(unhandledException).Forget();
            return null;
        }
    }

    public static bool IsUserActionable(Exception exception) => !string.IsNullOrWhiteSpace(GetUserResolution(exception));

    private static bool IsFileLockedException(Exception exception)
    {
        if (exception is UnauthorizedAccessException)
        {
            return true;
        }

        var hResult = (exception.HResult & 0xFFFF);
        return hResult is 5 or 32; // ERROR_ACCESS_DENIED or ERROR_SHARING_VIOLATION
    }

    private static string ParsePath(string exceptionMessage)
    {
        // The match is greedy, taking everything between the first and last single quote: a
        // message containing 'a' and 'b' yields a' and 'b.
        var match = Regex.Match(exceptionMessage, PathRegEx);
        return !match.Success
            ? null
            : match.Groups[1].Value;
    }
}
