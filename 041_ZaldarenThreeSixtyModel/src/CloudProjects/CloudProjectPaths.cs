#nullable enable
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Zaldaren.ThreeSixty.Model.CloudProjects
{
    /// <summary>
    /// Where the cloud mirror keeps each account's projects. Keyed by account so one machine used by several logins never
    /// hands one login's projects to another.
    /// </summary>
    public static class CloudProjectPaths
    {
        public static string RootDirectory { get; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Zaldaren", "CloudProjects");

        public const string TitlesDirectoryName = "Titles";

        public const string PreservedCopyDirectoryName = "Preserved";

        private const string AccountsDirectoryName = "Accounts";

        // Named for what the folder is rather than what travels through it: transfers move whatever is on disk, so
        // the same root holds logged and preserved copies alike.
        private const string ManagedFileDirectoryName = "Cache";

        private const string RecordsDirectoryName = "Sync";

        private const string ManagedFileExtension = ".story";

        // Enough hex to tell two logins apart without being a recognisable identifier; 32 keeps the path short.
        private const int AccountKeyLength = 32;

        public static string GetAccountKey(string userId)
        {
            if (string.IsNullOrEmpty(userId))
            {
                throw new ArgumentException("An account key needs a user ID.", nameof(userId));
            }

            // SHA-256 of the UTF-8 user ID, rendered as lowercase hex and cut to its first 32
            // characters. The same user ID always gives the same folder, and the result always
            // passes IsValidAccountKey.
            return Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(userId))).Substring(0, AccountKeyLength);
        }

        /// <summary>
        /// Every public path builder funnels through here, so a malformed key throws before any
        /// path is formed. An explicit root replaces the default LocalApplicationData location.
        /// </summary>
        private static string GetAccountDirectory(string accountKey, string rootDirectory = null)
        {
            ValidateAccountKey(accountKey);
            return Path.Combine(rootDirectory ?? RootDirectory, AccountsDirectoryName, accountKey);
        }

        public static string GetManagedFileDirectory(string accountKey, string rootDirectory = null) => Path.Combine(GetAccountDirectory(accountKey, rootDirectory), ManagedFileDirectoryName);

        /// <summary>
        /// Sync bookkeeping for the account: a record of every logged version ever made, including ones still waiting to upload.
        /// </summary>
        public static string GetRecordsDirectory(string accountKey, string rootDirectory = null) => Path.Combine(GetAccountDirectory(accountKey, rootDirectory), RecordsDirectoryName);

        public static string GetTitlesDirectory(string accountKey, string rootDirectory = null) => Path.Combine(GetAccountDirectory(accountKey, rootDirectory), TitlesDirectoryName);

        public static string GetManagedFilePath(string accountKey, string projectId, string rootDirectory = null)
        {
            ValidateProjectId(projectId);
            return Path.Combine(GetManagedFileDirectory(accountKey, rootDirectory), projectId + ManagedFileExtension);
        }

        /// <summary>
        /// The reverse of <see cref="GetManagedFilePath"/>: recovers the account and project a managed file belongs to from its location.
        /// </summary>
        /// <remarks>
        /// Called on every cloud folder listing, so nothing here may touch the disk. The path becomes the identity that
        /// every later sync scopes itself by, meaning a sibling or remote file that merely looks managed would have its
        /// versions read onto the wrong account's copy.
        /// </remarks>
        public static bool TryParseManagedFilePath(string filePath, out string accountKey, out string projectId, string rootDirectory = null)
        {
            accountKey = null;
            projectId = null;

            // The extension is checked before any path normalisation, so most unrelated files are
            // rejected by a cheap string test.
            if (string.IsNullOrEmpty(filePath) || !string.Equals(Path.GetExtension(filePath), ManagedFileExtension, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            string fullPath;
            try
            {
                // GetFullPath works on the string alone; it only throws for malformed input, which
                // counts as "not managed" rather than an error.
                fullPath = Path.GetFullPath(filePath);
            }
            catch (Exception ex) when (ex is ArgumentException or NotSupportedException or PathTooLongException)
            {
                return false;
            }

            var candidateProjectId = Path.GetFileNameWithoutExtension(fullPath);
            // The project ID is checked with the same rule GetManagedFilePath enforces, so every
            // path this accepts could have been produced by it.
            if (!TryParseManagedFileDirectory(Path.GetDirectoryName(fullPath), out var candidateAccountKey, rootDirectory) || !IsValidProjectId(candidateProjectId))
            {
                return false;
            }

            accountKey = candidateAccountKey;
            projectId = candidateProjectId;
            return true;
        }

        /// <summary>
        /// Whether a folder is one the cloud mirror creates itself: the managed folder of one account's store under <paramref name="rootDirectory"/>.
        /// </summary>
        /// <remarks>
        /// String work only; nothing here touches the disk.
        /// </remarks>
        public static bool IsManagedFileDirectory(string directory, string rootDirectory = null) => TryParseManagedFileDirectory(directory, out _, rootDirectory);

        /// <summary>
        /// Whether a project ID can safely appear as a file name in cloud story-file paths:
        /// every invalid file-name character, path separators included, is rejected.
        /// </summary>
        public static bool IsValidProjectId(string projectId) => !string.IsNullOrWhiteSpace(projectId) && projectId != "." && projectId != ".." && projectId.IndexOfAny(Path.GetInvalidFileNameChars()) < 0;

        public static void ValidateProjectId(string projectId)
        {
            if (!IsValidProjectId(projectId))
            {
                throw new ArgumentException("Not a valid cloud project id.", nameof(projectId));
            }
        }

        private static bool TryParseManagedFileDirectory(string directory, out string accountKey, string rootDirectory)
        {
            accountKey = null;

            if (string.IsNullOrEmpty(directory))
            {
                return false;
            }

            string fullDirectory, fullAccountsDirectory;
            try
            {
                // Trimming the trailing separator makes "…\Cache\" and "…\Cache" parse the same,
                // since GetDirectoryName and GetFileName treat them differently.
                fullDirectory = Path.TrimEndingDirectorySeparator(Path.GetFullPath(directory));
                fullAccountsDirectory = Path.GetFullPath(Path.Combine(rootDirectory ?? RootDirectory, AccountsDirectoryName));
            }
            catch (Exception ex) when (ex is ArgumentException or NotSupportedException or PathTooLongException)
            {
                return false;
            }

            // Expected shape is Accounts\<key>\Cache: the parent of the parent must be the
            // Accounts folder itself, so deeper or shallower nesting is rejected.
            var accountDirectory = Path.GetDirectoryName(fullDirectory);
            var accountsParent = accountDirectory == null ? null : Path.GetDirectoryName(accountDirectory);

            // Comparisons ignore case to match a case-insensitive filesystem; the account key
            // itself is still held to lowercase below.
            if (accountsParent == null || !string.Equals(Path.GetFileName(fullDirectory), ManagedFileDirectoryName, StringComparison.OrdinalIgnoreCase) || !string.Equals(Path.TrimEndingDirectorySeparator(accountsParent), Path.TrimEndingDirectorySeparator(fullAccountsDirectory), StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            var candidateAccountKey = Path.GetFileName(accountDirectory);
            if (!IsValidAccountKey(candidateAccountKey))
            {
                return false;
            }

            accountKey = candidateAccountKey;
            return true;
        }

        /// <summary>
        /// Exactly 32 lowercase hex digits, the form GetAccountKey produces. This keeps separators
        /// and "." or ".." out of the folder name.
        /// </summary>
        private static bool IsValidAccountKey(string accountKey) => accountKey != null && accountKey.Length == AccountKeyLength && accountKey.All(char.IsAsciiHexDigitLower);

        private static void ValidateAccountKey(string accountKey)
        {
            if (!IsValidAccountKey(accountKey))
            {
                throw new ArgumentException("Not a valid account key.", nameof(accountKey));
            }
        }
    }
}
