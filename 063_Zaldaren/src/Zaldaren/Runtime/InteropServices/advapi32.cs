namespace Zaldaren.Runtime.InteropServices
{
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Security;
    using System.Security.Principal;

    using Zaldaren.Configuration;
    using Zaldaren.Runtime.InteropServices.Managed;

    using Microsoft.Win32;

    /// <summary>
    /// Entry points and helpers for reading the UAC policy and the current process token, used to
    /// decide whether the installer runs elevated.
    /// </summary>
    [SuppressUnmanagedCodeSecurity]
    public static class advapi32
    {
        public const int CREATE_NEW_CONSOLE = 0x00000010;
        public const string DEFAULT_INPUT_DESKTOP = @"winsta0\default";
        /// <summary>
        /// The UAC switch is read from this policy key under HKEY_LOCAL_MACHINE, opened read-only.
        /// </summary>
        private const string UacRegistryKey = @"Software\Microsoft\Windows\CurrentVersion\Policies\System";
        private const string UacRegistryValue = "EnableLUA";

        /// <summary>
        ///     The GetTokenInformation function retrieves a specified type of information about
        ///     an access token.The calling process must have appropriate access rights to
        ///     obtain the information.
        /// </summary>
        /// <param name="TokenHandle">A handle to an access token from which information is retrieved.</param>
        /// <param name="TokenInformationClass">
        ///     Specifies a value from the TOKEN_INFORMATION_CLASS
        ///     enumerated type to identify the type of information the function retrieves.
        /// </param>
        /// <param name="TokenInformation">
        ///     A pointer to a buffer the function fills with the requested
        ///     information.
        /// </param>
        /// <param name="TokenInformationLength">
        ///     Specifies the size, in bytes, of the buffer pointed to by
        ///     the TokenInformation parameter. If TokenInformation is NULL, this parameter must
        ///     be zero.
        /// </param>
        /// <param name="ReturnLength">
        ///     A pointer to a variable that receives the number of bytes
        ///     needed for the buffer pointed to by the TokenInformation parameter. If this value
        ///     is larger than the value specified in the TokenInformationLength parameter, the
        ///     function fails and stores no data in the buffer.
        /// </param>
        /// <returns>Returns true if successfull. Otherwise, false.</returns>
        [DllImport("advapi32.dll", SetLastError = true)]
        public static extern bool GetTokenInformation([In] SafeAccessTokenHandle TokenHandle, [In] TOKEN_INFORMATION_CLASS TokenInformationClass, [In] IntPtr TokenInformation, [In] uint TokenInformationLength, out uint ReturnLength);

        /// <summary>
        /// Both strings are marshalled as UTF-16 because CharSet is Unicode, which binds to the
        /// wide-character CreateProcessAsUserW export.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CreateProcessAsUser(
            [In] SafeAccessTokenHandle hToken,
            [In] string lpApplicationName,
            [In] string lpCommandLine,
            [In] IntPtr lpProcessAttributes,
            [In] IntPtr lpThreadAttributes,
            [In] bool bInheritHandle,
            [In] uint dwCreationFlags,
            [In] IntPtr lpEnvironment,
            [In] string lpCurrentDirectory,
            [In, Out] ref STARTUPINFO lpStartupInfo,
            out PROCESS_INFORMATION lpProcessInformation);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CreateProcessWithToken(
            [In] SafeAccessTokenHandle hToken,
            [In] uint dwLogonFlags,
            [In] string lpApplicationName,
            [In] string lpCommandLine,
            [In] uint dwCreationFlags,
            [In] IntPtr lpEnvironment,
            [In] string lpCurrentDirectory,
            [In, Out] ref STARTUPINFO lpStartupInfo,
            out PROCESS_INFORMATION lpProcessInfo);

        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool DuplicateTokenEx(
            [In] SafeAccessTokenHandle existingToken,
            [In] TokenAccessLevels desiredAccess,
            [In] IntPtr tokenAttributes,
            [In] SECURITY_IMPERSONATION_LEVEL impersonationLevel,
            [In] TOKEN_TYPE tokenType,
            out SafeAccessTokenHandle newToken);

        /// <summary>
        /// Two overloads exist so a caller can pass either a wrapped process handle or a raw handle
        /// such as Process.Handle.
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool OpenProcessToken(
            [In] SafeProcessHandle processHandle,
            [In] TokenAccessLevels desiredAccess,
            out SafeAccessTokenHandle tokenHandle);

        [DllImport("advapi32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool OpenProcessToken(
            [In] IntPtr processHandle,
            [In] TokenAccessLevels desiredAccess,
            out SafeAccessTokenHandle tokenHandle);

        /// <summary>
        /// True only when the EnableLUA value exists and is the integer 1; a missing key, a missing
        /// value or any other value or type reads as false.
        /// </summary>
        public static bool IsUacEnabled
        {
            get
            {
                if (MigrationHelpers.IsFrameworkOrWindows())
                {
                    using (var uacKey = Registry.LocalMachine.OpenSubKey(UacRegistryKey, false))
                    {
                        if (uacKey != null)
                        {
                            var uacValue = uacKey.GetValue(UacRegistryValue);
                            if (uacValue != null)
                            {
                                // Equals(1) compares against a boxed int, so a DWORD of 1 matches
                                // but a string "1" does not.
                                return uacValue.Equals(1);
                            }
                        }

                        return false;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// With UAC on, the token's elevation type decides; with UAC off, or when that query fails,
        /// membership of the Administrators role decides.
        /// </summary>
        public static bool IsProcessElevated
        {
            get
            {
                if (MigrationHelpers.IsFrameworkOrWindows())
                {
                    if (IsUacEnabled)
                    {
                        SafeAccessTokenHandle tokenHandle;
                        // A failed token open throws rather than falling back, and the message
                        // carries the Win32 error code read from the last error.
                        if (!OpenProcessToken(Process.GetCurrentProcess().Handle, TokenAccessLevels.Read, out tokenHandle))
                            throw new ApplicationException("Could not get process token. Win32 Error Code: " + Marshal.GetLastWin32Error());

                        // TokenElevationType returns one enum value the size of an int, so a
                        // 4-byte buffer is enough and the needed length is ignored.
                        var intLength = Marshal.SizeOf(typeof(int));
                        using (tokenHandle)
                        using (var safeIntHandle = new SafeHGlobalHandle(intLength))
                        {
                            if (GetTokenInformation(tokenHandle, TOKEN_INFORMATION_CLASS.TokenElevationType, (IntPtr)safeIntHandle, (uint)intLength, out var _))
                                return Marshal.ReadInt32((IntPtr)safeIntHandle) == 2;
                        }
                    }

                    // Reached when UAC is off or GetTokenInformation fails; without UAC an
                    // administrator's token carries the full group, so the role test reflects
                    // rights.
                    using (var identity = WindowsIdentity.GetCurrent())
                    {
                        var principal = new WindowsPrincipal(identity);
                        return principal.IsInRole(WindowsBuiltInRole.Administrator);
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// True only when the current Windows identity is the LocalSystem account.
        /// </summary>
        public static bool IsRunningAsSystem
        {
            get
            {
                if (MigrationHelpers.IsFrameworkOrWindows())
                {
                    using (var identity = WindowsIdentity.GetCurrent())
                    {
                        return identity.IsSystem;
                    }
                }

                return false;
            }
        }
    }
}
