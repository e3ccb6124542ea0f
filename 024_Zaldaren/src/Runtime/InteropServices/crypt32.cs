using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// Authenticode and CryptoAPI calls (crypt32.dll, wintrust.dll) with the structures WinVerifyTrust
/// reads.
/// </summary>
[SuppressMessage("ReSharper", "All")]
public static class crypt32
{
    private const int WTD_UI_NONE = 2;
    private const int WTD_REVOKE_WHOLECHAIN = 1;
    private const int WTD_CHOICE_FILE = 1;
    private const int WTD_STATEACTION_IGNORE = 0;
    private const int WTD_REVOCATION_CHECK_CHAIN_EXCLUDE_ROOT = 0x80;
    private const int WSS_VERIFY_SPECIFIC = 0x1;

    [DllImport("wintrust.dll", ExactSpelling = true, CharSet = CharSet.Unicode)]
    public static extern int WinVerifyTrust(IntPtr hwnd, [MarshalAs(UnmanagedType.LPStruct)] Guid pgActionID, ref WINTRUST_DATA pWVTData);

    [DllImport("crypt32.dll", SetLastError = true)]
    public static extern bool CertFreeCertificateContext(IntPtr pCertContext);

    [DllImport("crypt32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
    public static extern bool CryptQueryObject(
        int dwObjectType,
        [MarshalAs(UnmanagedType.LPWStr)] string pvObject,
        int dwExpectedContentTypeFlags,
        int dwExpectedFormatTypeFlags,
        int dwFlags,
        out int pdwMsgAndCertEncodingType,
        out int pdwContentType,
        out int pdwFormatType,
        ref IntPtr phCertStore,
        ref IntPtr phMsg,
        ref IntPtr ppvContext);

    [DllImport("crypt32.dll", SetLastError = true)]
    public static extern bool CryptMsgGetParam(IntPtr hCryptMsg, int dwParamType, int dwIndex, byte[]? pvData, ref int pcbData);

    /// <summary>
    /// The file to verify, in native memory for as long as the result is not disposed.
    /// </summary>
    public static NativeStructure<WINTRUST_FILE_INFO> MakeNativeFileInfo(string filePath)
    {
        return new NativeStructure<WINTRUST_FILE_INFO>(new WINTRUST_FILE_INFO
        {
            cbStruct = Marshal.SizeOf<WINTRUST_FILE_INFO>(),
            pcwszFilePath = filePath,
        });
    }

    /// <summary>
    /// Verifies the primary signature only.
    /// </summary>
    public static NativeStructure<WINTRUST_SIGNATURE_SETTINGS> MakeNativeSignatureSettings()
    {
        return new NativeStructure<WINTRUST_SIGNATURE_SETTINGS>(new WINTRUST_SIGNATURE_SETTINGS
        {
            cbStruct = Marshal.SizeOf<WINTRUST_SIGNATURE_SETTINGS>(),
            dwIndex = 0,
            dwFlags = WSS_VERIFY_SPECIFIC,
        });
    }

    /// <summary>
    /// No UI, revocation checked on the whole chain but the root.
    /// </summary>
    public static WINTRUST_DATA MakeManagedWinTrustData(NativeStructure<WINTRUST_FILE_INFO> fileInfo, NativeStructure<WINTRUST_SIGNATURE_SETTINGS> signatureSettings)
    {
        return new WINTRUST_DATA
        {
            cbStruct = Marshal.SizeOf<WINTRUST_DATA>(),
            dwUIChoice = WTD_UI_NONE,
            fdwRevocationChecks = WTD_REVOKE_WHOLECHAIN,
            dwUnionChoice = WTD_CHOICE_FILE,
            pFile = fileInfo.Pointer,
            dwStateAction = WTD_STATEACTION_IGNORE,
            dwProvFlags = WTD_REVOCATION_CHECK_CHAIN_EXCLUDE_ROOT,
            pSignatureSettings = signatureSettings.Pointer,
        };
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WINTRUST_FILE_INFO
    {
        public int cbStruct;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string pcwszFilePath;
        public IntPtr hFile;
        public IntPtr pgKnownSubject;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct WINTRUST_SIGNATURE_SETTINGS
    {
        public int cbStruct;
        public int dwIndex;
        public int dwFlags;
        public int cSecondarySigs;
        public int dwVerifiedSigIndex;
        public IntPtr pCryptoPolicy;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WINTRUST_DATA
    {
        public int cbStruct;
        public IntPtr pPolicyCallbackData;
        public IntPtr pSIPClientData;
        public int dwUIChoice;
        public int fdwRevocationChecks;
        public int dwUnionChoice;
        public IntPtr pFile;
        public int dwStateAction;
        public IntPtr hWVTStateData;
        public IntPtr pwszURLReference;
        public int dwProvFlags;
        public int dwUIContext;
        public IntPtr pSignatureSettings;
    }

    /// <summary>
    /// A structure copied to native memory, freed on dispose.
    /// </summary>
    public sealed class NativeStructure<T> : IDisposable
        where T : struct
    {
        public IntPtr Pointer { get; private set; }

        public NativeStructure(T value)
        {
            Pointer = Marshal.AllocHGlobal(Marshal.SizeOf<T>());
            Marshal.StructureToPtr(value, Pointer, false);
        }

        public void Dispose()
        {
            if (Pointer != IntPtr.Zero)
            {
                Marshal.DestroyStructure<T>(Pointer);
                Marshal.FreeHGlobal(Pointer);
                Pointer = IntPtr.Zero;
            }
        }
    }
}
