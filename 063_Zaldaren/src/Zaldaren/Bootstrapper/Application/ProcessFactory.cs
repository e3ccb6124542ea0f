using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Principal;
using Zaldaren.IO;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Runtime.InteropServices.Managed;

namespace Zaldaren.Bootstrapper.Application
{
    /// <summary>
    /// Starts processes directly, or starts them with the desktop shell's token so they do not
    /// inherit administrator rights.
    /// </summary>
    internal sealed class ProcessFactory : IProcessFactory
    {
        private readonly ILogger logger;
        private readonly NonElevatedProcess nonElevatedProcess;

        public ProcessFactory(ILogger logger)
        {
            this.logger = logger;
            nonElevatedProcess = new NonElevatedProcess(logger);
        }

        public void StartNew(string filePath, string arguments)
        {
            logger.Log("ProcessFactory.StartNew(" + filePath + ", " + arguments + ")");
            // The returned Process is disposed at once, because only the start matters here and
            // setup does not wait for it.
            using (global::System.Diagnostics.Process.Start(QuotePathIfNecessary(ValidatePath(filePath)), arguments))
            {
            }
        }

        public void StartNewNonElevated(string filePath, string arguments)
        {
            logger.Log("ProcessFactory.StartNewNonElevated(" + filePath + ", " + arguments + ")");
            // Any failure in the token chain comes back as false, which is turned into an
            // exception so that the caller's retry loop sees it.
            if (!nonElevatedProcess.Start(QuotePathIfNecessary(ValidatePath(filePath)), arguments))
            {
                throw new global::System.ComponentModel.Win32Exception("Unable to start non-elevated process");
            }
        }

        public IProcess GetCurrentProcess() => new ProcessWrapper(global::System.Diagnostics.Process.GetCurrentProcess());
        public IEnumerable<IProcess> GetProcessesByName(string name) => global::System.Diagnostics.Process.GetProcessesByName(name)
                                                                                                           .Select(process => new ProcessWrapper(process));

        private static string ValidatePath(string filePath)
        {
            if (!PathHelper.IsValidFilePath(filePath))
            {
                throw new ArgumentException($"Invalid path: {filePath}");
            }

            // The path is validated before it is trimmed, so the value that is checked may include
            // surrounding whitespace.
            return filePath.Trim();
        }

        /// <summary>
        /// Potential security flaw: Make sure we don't start processes whose path contains spaces and is unquoted
        /// </summary>
        private static string QuotePathIfNecessary(string filePath)
        {
            if (!filePath.Contains(' '))
            {
                return filePath;
            }
            
            // This does not check for existing quotes, so a path that is already quoted gets
            // wrapped again.
            return "\"" + filePath + "\"";
        }


        /// <summary>
        /// Starts a process with a duplicate of the shell process's token so that it runs as the
        /// signed-in user.
        /// </summary>
        private sealed class NonElevatedProcess
        {
            private readonly ILogger logger;

            public NonElevatedProcess(ILogger logger)
            {
                this.logger = logger;
            }

            public bool Start(string filePath, string arguments)
            {
                using var duplicatedShellToken = DuplicateShellToken();
                // Each step returns an invalid handle on failure, so one check here covers the
                // whole chain.
                return !duplicatedShellToken.IsInvalid && StartWithToken(duplicatedShellToken, filePath, arguments);
            }

            private SafeAccessTokenHandle DuplicateShellToken()
            {
                using var token = GetShellToken();
                // The shell token is released once it has been duplicated; only the duplicate is
                // returned.
                return token.IsInvalid ? SafeAccessTokenHandle.InvalidHandle : DuplicateToken(token);
            }

            private SafeAccessTokenHandle GetShellToken()
            {
                const uint tokenHandlersAccessRight = 0x2000000;
                // Opens the process that owns the shell window; if there is no shell, for example
                // when no one is signed in, this fails and is logged.
                using var hProcess = kernel32.OpenProcess(tokenHandlersAccessRight, false, GetShellProcessId());
                if (hProcess.IsInvalid)
                {
                    logger.LogError($"{nameof(kernel32)}.{nameof(kernel32.OpenProcess)}(...) failed: GetLastError={Marshal.GetLastWin32Error()}");
                    return SafeAccessTokenHandle.InvalidHandle;
                }
                logger.Log($"{nameof(kernel32)}.{nameof(kernel32.OpenProcess)}(...): ProcessHandle={hProcess.DangerousGetHandle()}");
                var success = advapi32.OpenProcessToken(hProcess, TokenAccessLevels.MaximumAllowed, out var hShellToken);
                if (!success)
                {
                    logger.LogError($"{nameof(advapi32)}.{nameof(advapi32.OpenProcessToken)}(...) failed: GetLastError={Marshal.GetLastWin32Error()}");
                    return SafeAccessTokenHandle.InvalidHandle;
                }
                logger.Log($"{nameof(advapi32)}.{nameof(advapi32.OpenProcessToken)}(...): ProcessToken={hShellToken.DangerousGetHandle()}");
                return hShellToken;
            }

            private uint GetShellProcessId()
            {
                var shellHandle = user32.GetShellWindow();
                logger.Log($"{nameof(user32)}.{nameof(user32.GetShellWindow)}(): Handle={shellHandle}");
                var threadId = user32.GetWindowThreadProcessId(shellHandle, out var processId);
                logger.Log($"{nameof(user32)}.{nameof(user32.GetWindowThreadProcessId)}(...): ThreadId={threadId} ProcessId={processId}");
                return processId;
            }

            private SafeAccessTokenHandle DuplicateToken(SafeAccessTokenHandle originalToken)
            {
                // CreateProcessWithToken needs a primary token, so the impersonation token is
                // converted to one.
                var success = advapi32.DuplicateTokenEx(originalToken, TokenAccessLevels.MaximumAllowed, IntPtr.Zero, SECURITY_IMPERSONATION_LEVEL.SecurityDelegation,
                                                        TOKEN_TYPE.TokenPrimary, out var duplicateToken);
                if (!success)
                {
                    logger.LogError($"{nameof(advapi32)}.{nameof(advapi32.DuplicateTokenEx)}(...) failed: GetLastError={Marshal.GetLastWin32Error()}");
                    return SafeAccessTokenHandle.InvalidHandle;
                }
                logger.Log($"{nameof(advapi32)}.{nameof(advapi32.DuplicateTokenEx)}(...): NewProcessToken={duplicateToken.DangerousGetHandle()}");
                return duplicateToken;
            }

            private bool StartWithToken(SafeAccessTokenHandle token, string filePath, string arguments)
            {
                // The path is already quoted when it contains spaces, so it stays the first token
                // of the command line.
                var commandLine = filePath + " " + arguments;
                logger.Log("NonElevatedProcess.StartWithToken(...): CommandLine=" + commandLine);
                var startupInfo = new STARTUPINFO { cb = Marshal.SizeOf(typeof(STARTUPINFO)) };
                var success = advapi32.CreateProcessWithToken(token, 0x0, null, commandLine, 0x20, IntPtr.Zero, null, ref startupInfo, out _);
                if (!success)
                {
                    logger.LogError($"{nameof(advapi32)}.{nameof(advapi32.CreateProcessWithToken)}(...) failed: GetLastError={Marshal.GetLastWin32Error()}");
                    return false;
                }
                return true;
            }
        }
    }
}
