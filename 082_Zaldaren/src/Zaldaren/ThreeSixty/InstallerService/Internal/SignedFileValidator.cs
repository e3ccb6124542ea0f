/*
 * Decides whether a file carries an acceptable Authenticode signature through a chain of checks,
 * each of which returns false or throws. WinVerifyTrust first has Windows verify the embedded
 * signature; MsiGetFileSignatureInformation then pulls the signing certificate, which must equal
 * one of the caller's allowed certificates and must already be in effect. Last, the file's PKCS #7
 * message is re-read through CryptQueryObject and decoded into a SignedCms, and the signing time
 * of its single counter signature, legacy or RFC 3161, must lie within the certificate's validity
 * and not in the future. Native handles are released inside each helper, and malformed or
 * ambiguous signature structures surface as CryptographicException rather than false.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Security.Cryptography.Pkcs;
using System.Security.Cryptography.X509Certificates;
using Zaldaren.Runtime.InteropServices;
using Serilog;

using static Zaldaren.Runtime.InteropServices.crypt32;

internal sealed class SignedFileValidator : ISignedFileValidator
{
    /// <summary>
    /// Matched by string equality against Oid.Value of the signer's unsigned attributes in
    /// GetCounterSignatureAlgorithm and GetSingleCounterSignature.
    /// </summary>
    private const string szOID_RSA_counterSign = "1.2.840.113549.1.9.6";
    private const string szOID_RFC3161_counterSign = "1.3.6.1.4.1.311.3.3.1";

    private const int ERROR_SUCCESS = 0;
    /// <summary>
    /// Only this WinVerifyTrust result gets its own log message; every other nonzero code is logged
    /// generically, and both return false.
    /// </summary>
    private const int TRUST_E_NOSIGNATURE = unchecked((int)0x800B0100);

    /// <summary>
    /// Arguments for CryptQueryObject and CryptMsgGetParam in ExtractSignedMessage; the two format
    /// flags are OR-ed so both binary and base64 encodings are accepted.
    /// </summary>
    private const int CERT_QUERY_OBJECT_FILE = 1;
    private const int CERT_QUERY_CONTENT_FLAG_PKCS7_SIGNED_EMBED = 1024;
    private const int CERT_QUERY_FORMAT_FLAG_BINARY = 2;
    private const int CERT_QUERY_FORMAT_FLAG_BASE64_ENCODED = 4;
    private const int CMSG_ENCODED_MESSAGE = 29;

    /// <summary>
    /// Resolved from Serilog's global logger on first use and then cached, so it binds to whatever
    /// logger is configured at that moment.
    /// </summary>
    private static ILogger Logger => _logger ??= Log.ForContext<SignedFileValidator>();
    private static ILogger? _logger;

    /// <summary>
    /// Returns false for a missing or invalid signature, a signer outside the allowed list or an
    /// out-of-range time; throws FileNotFoundException for a missing file and
    /// CryptographicException when signature structures can't be read.
    /// </summary>
    public bool HasValidSignature(string signedFilePath, IReadOnlyList<X509Certificate2> allowedCertificates)
    {
        Logger.Information("SignedFileValidator.HasValidSignature({SignedFilePath})", signedFilePath);

        // Verify the embedded signature
        if (!WinVerifyTrust(signedFilePath))
        {
            return false;
        }

        // Retrieve the single embedded certificate that signed the file
        var embeddedCertificate = MsiGetFileSignatureInformation(signedFilePath);
        // The allow-list check below uses X509Certificate.Equals, which compares issuer and serial
        // number, so an empty list rejects every file.
        Logger.Information("SignedFileValidator.HasValidSignature({SignedFilePath}) found certificate {Subject} issued by {Issuer} with thumbprint {Thumbprint}", signedFilePath, embeddedCertificate.Subject, embeddedCertificate.Issuer, embeddedCertificate.Thumbprint);

        // The embedded certificate should match one of our known certificates
        if (!allowedCertificates.Any(embeddedCertificate.Equals))
        {
            Logger.Information("SignedFileValidator.HasValidSignature({SignedFilePath}) did not find matching certificate in allowed certificates", signedFilePath);
            return false;
        }

        // Check that the embedded certificate is in effect right now
        // NB UTC fixes daylight savings time weirdness
        var now = DateTime.UtcNow;
        // NotBefore and NotAfter are reported in local time; converting them puts every comparison
        // below on the same scale as UtcNow.
        var notBefore = embeddedCertificate.NotBefore.ToUniversalTime();
        var notAfter = embeddedCertificate.NotAfter.ToUniversalTime();
        // Only the start of validity is checked against now; expiry is judged through the
        // timestamp instead, so a certificate already past NotAfter still passes when its signing
        // time fell inside its validity.
        if (now < notBefore)
        {
            Logger.Information("SignedFileValidator.HasValidSignature({SignedFilePath}) found certificate not in effect: {UtcNow} < {UtcNotBefore}", signedFilePath, now, notBefore);
            return false;
        }

        // Check that the timestamp of the signature is also in effect
        var timestampUtc = ExtractTimestampFromSignedFile(signedFilePath);
        // Example in days: with notBefore 0, notAfter 365 and now 400, a timestamp of 100 passes
        // all three tests, while -5 is too old, 380 too new and 410 in the future, each returning
        // false.
        var isTimestampTooOld = timestampUtc < notBefore;
        var isTimestampTooNew = timestampUtc > notAfter;
        var isTimestampInTheFuture = timestampUtc > now;
        if (isTimestampTooOld || isTimestampTooNew || isTimestampInTheFuture)
        {
            Logger.Information("SignedFileValidator.HasValidSignature({SignedFilePath}) found invalid timestamp: {Timestamp} < {UtcNotBefore} || {Timestamp2} > {UtcNotAfter} || {Timestamp3} > {UtcNow}", signedFilePath, timestampUtc, notBefore, timestampUtc, notAfter, timestampUtc, now);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Asks msi.dll for the file's signer certificate, wraps it as an X509Certificate2 and frees
    /// the native context; any nonzero result throws CryptographicException carrying the raw code.
    /// </summary>
    private static X509Certificate2 MsiGetFileSignatureInformation(string signedFilePath)
    {
        var zero = IntPtr.Zero;
        var hashDataLength = 0;

        // The following call gets the size of the original hash
        var hresult = NativeMethods.MsiGetFileSignatureInformation(
            signedFilePath,
            1,
            out var ppcCertContext,
            zero,
            ref hashDataLength);
        // On a nonzero result the method throws before touching ppcCertContext; otherwise the
        // managed wrapper is built first and the native context freed afterwards, since it can't
        // be read once released.
        if (hresult != 0)
        {
            throw new CryptographicException(
                $"{hresult} returned by Crypt32.MsiGetFileSignatureInformation");
        }

        // Convert PCCERT_CONTEXT to a .CS X509Certificate2
        var result = new X509Certificate2(ppcCertContext);

        // Release the certificate
        CertFreeCertificateContext(ppcCertContext);

        return result;
    }

    /// <summary>
    /// Composes two helpers: read the embedded PKCS #7 message, then take the signing time from its
    /// one counter signature; both throw CryptographicException on failure.
    /// </summary>
    private static DateTime ExtractTimestampFromSignedFile(string signedFilePath)
    {
        // Extract the Authenticode SignedCms from signedFilePath
        var signedMessage = ExtractSignedMessage(signedFilePath);

        // Extract the timestamp
        return ExtractUtcTimestamp(signedMessage);
    }

    /// <summary>
    /// Throws FileNotFoundException for a missing path; otherwise maps WinVerifyTrust's code to
    /// true only on ERROR_SUCCESS.
    /// </summary>
    private static bool WinVerifyTrust(string signedFilePath)
    {
        if (!File.Exists(signedFilePath))
        {
            throw new FileNotFoundException(signedFilePath);
        }

        // using var keeps both native structures alive across the crypt32 call and releases them
        // when the method returns, on every path.
        using var nativeFileInfo = MakeNativeFileInfo(signedFilePath);
        using var nativeSignatureSettings = MakeNativeSignatureSettings();

        // The action GUID tells WinVerifyTrust which trust provider action to run; data is built
        // from the two native structures above and passed by reference.
        var action = new System.Guid("00AAC56B-CD44-11d0-8CC2-00C04FC295EE");
        var hwnd = new IntPtr(-1);
        var data = MakeManagedWinTrustData(nativeFileInfo, nativeSignatureSettings);
        var errorCode = crypt32.WinVerifyTrust(hwnd, action, ref data);

        if (errorCode == TRUST_E_NOSIGNATURE)
        {
            // Exceptional to handle as a bool rather than a logic/fatal exception
            Logger.Information("SignedFileValidator.WinVerifyTrust({SignedFilePath}) cast TRUST_E_NOSIGNATURE returned by Crypt32.WinVerifyTrust to false", signedFilePath);
            return false;
        }

        if (errorCode == ERROR_SUCCESS)
        {
            return true;
        }

        Logger.Information("SignedFileValidator.WinVerifyTrust({SignedFilePath}) cast {ErrorCode} returned by Crypt32.WinVerifyTrust to false", signedFilePath, errorCode);
        return false;
    }

    /// <summary>
    /// Opens the file's embedded PKCS #7 signed message and returns it decoded as a SignedCms; the
    /// native handles are closed in finally whether decoding succeeds or throws.
    /// </summary>
    private static SignedCms ExtractSignedMessage(string signedFilePath)
    {
        // Encoding/decoding is complicated, so we follow the SDK example to
        // puzzle through this as best we can
        // https://docs.microsoft.com/en-us/windows/win32/seccrypto/example-c-program-verifying-the-signature-of-a-pkcs-7-signed-file

        var hStore = IntPtr.Zero;
        var hMsg = IntPtr.Zero;
        var pvContext = IntPtr.Zero;

        // If the query fails, the exception is thrown before the try block, so its cleanup does
        // not run.
        if (!CryptQueryObject(
                CERT_QUERY_OBJECT_FILE,
                signedFilePath,
                CERT_QUERY_CONTENT_FLAG_PKCS7_SIGNED_EMBED,
                CERT_QUERY_FORMAT_FLAG_BINARY | CERT_QUERY_FORMAT_FLAG_BASE64_ENCODED,
                0,
                out _,
                out _,
                out _,
                ref hStore,
                ref hMsg,
                ref pvContext) )
        {
            throw new CryptographicException($"{Marshal.GetLastWin32Error()} returned by Crypt32.CryptQueryObject");
        }

        try
        {
            // Get the length of the message
            var dataLength = 0;
            // Two-call pattern: a null buffer makes CryptMsgGetParam report the needed size in
            // dataLength, and the second call fills a buffer of that size.
            if (!CryptMsgGetParam(hMsg, CMSG_ENCODED_MESSAGE, 0, null, ref dataLength))
            {
                throw new CryptographicException($"{Marshal.GetLastWin32Error()} returned by Crypt32.CryptMsgGetParam (length)");
            }

            // Get the message
            var pvData = new byte[dataLength];
            if (!CryptMsgGetParam(hMsg, CMSG_ENCODED_MESSAGE, 0, pvData, ref dataLength))
            {
                throw new CryptographicException($"{Marshal.GetLastWin32Error()} returned by Crypt32.CryptMsgGetParam (message)");
            }

            // The SignedCms is decoded from the managed byte copy, so it stays usable after
            // finally closes hMsg.
            var result = new SignedCms();
            result.Decode(pvData);

            return result;
        }
        finally
        {
            // Each handle is closed only if CryptQueryObject set it, so a partial result is still
            // released.
            if (hMsg != IntPtr.Zero)
            {
                NativeMethods.CryptMsgClose(hMsg);
            }

            if (hStore != IntPtr.Zero)
            {
                NativeMethods.CertCloseStore(hStore, 0);
            }
        }
    }

    private static DateTime ExtractUtcTimestamp(SignedCms signedMessage)
    {
        // Exactly one signer is required; zero signers and several signers both throw here.
        if (signedMessage.SignerInfos.Count != 1)
        {
            throw new CryptographicException("Found more than one signature info");
        }

        // Called outside the try, so its own CryptographicException reaches the caller unwrapped;
        // only failures while reading the signing time get the extra wrapper.
        var counterSignatureInfo = GetSingleCounterSignature(signedMessage.SignerInfos[0]);

        try
        {
            return ExtractUtcTimestamp(counterSignatureInfo);
        }
        catch (Exception exception)
        {
            throw new CryptographicException("Could not extract the UTC timestamp from the counter signature info", exception);
        }
    }

    /// <summary>
    /// Returns the SignerInfo that carries the timestamp for whichever single kind of counter
    /// signature GetCounterSignatureAlgorithm reports; every exception, including the deliberate
    /// ones below, is rethrown as CryptographicException with the original as inner exception.
    /// </summary>
    private static SignerInfo GetSingleCounterSignature(SignerInfo signerInfo)
    {
        try
        {
            switch (GetCounterSignatureAlgorithm(signerInfo))
            {
                case HashAlgorithm.SHA1:
                    {
                        // The legacy multiple counter signature for SHA1 and SHA256 signatures
                        return signerInfo.CounterSignerInfos[0];
                    }

                case HashAlgorithm.SHA256:
                    {
                        // The modern RFC 3161 counter signature for SHA256 signatures only
                        var rfc3161CounterSignature = signerInfo
                            .UnsignedAttributes
                            .OfType<CryptographicAttributeObject>()
                            .Single(signedAttribute => signedAttribute.Oid.Value == szOID_RFC3161_counterSign);

                        // The RFC 3161 attribute value is itself a CMS message whose first signer
                        // carries the signed attributes that hold the signing time.
                        var signedMessage = new SignedCms();
                        signedMessage.Decode(rfc3161CounterSignature.Values[0].RawData);

                        return signedMessage.SignerInfos[0];
                    }

                case HashAlgorithm.Multiple:
                    {
                        // Impossible to determine which counter signature to prefer
                        throw new CryptographicException("Multiple counter signatures found");
                    }

                case HashAlgorithm.None:
                    {
                        throw new CryptographicException("No counter signature found");
                    }

                // Reached only by an enum value outside the four defined ones.
                default:
                    {
                        throw new ArgumentOutOfRangeException();
                    }
            }
        }
        catch (Exception exception)
        {
            throw new CryptographicException("Could not find unique counter signature", exception);
        }
    }

    /// <summary>
    /// Classifies by shape alone, without inspecting any hash algorithm: the legacy form needs
    /// exactly one CounterSignerInfo and exactly one szOID_RSA_counterSign attribute, and the RFC
    /// 3161 form needs exactly one szOID_RFC3161_counterSign attribute.
    /// </summary>
    private static HashAlgorithm GetCounterSignatureAlgorithm(SignerInfo signerInfo)
    {
        var hasCounterSignature = signerInfo.CounterSignerInfos.Count == 1
                                  && signerInfo
                                      .UnsignedAttributes
                                      .OfType<CryptographicAttributeObject>()
                                      .Count(unsignedAttribute => unsignedAttribute.Oid.Value == szOID_RSA_counterSign) == 1;

        var hasRFC3161Counter = signerInfo
                                    .UnsignedAttributes
                                    .OfType<CryptographicAttributeObject>()
                                    .Count(signedAttribute => signedAttribute.Oid.Value == szOID_RFC3161_counterSign) == 1;

        // Example: one legacy attribute with two counter signer infos makes hasCounterSignature
        // false, so without an RFC 3161 attribute the result is None and the caller throws "No
        // counter signature found".
        if (hasCounterSignature && hasRFC3161Counter)
        {
            return HashAlgorithm.Multiple;
        }

        if (!hasCounterSignature && !hasRFC3161Counter)
        {
            return HashAlgorithm.None;
        }

        // Exactly one form is present at this point: RFC 3161 alone maps to SHA256, legacy alone
        // to SHA1.
        if (!hasCounterSignature)
        {
            return HashAlgorithm.SHA256;
        }

        return HashAlgorithm.SHA1;
    }

    /// <summary>
    /// Reads the signing-time signed attribute of a counter signer; Single throws when that
    /// attribute is missing or repeated, and the cast throws unless the decoder produced a
    /// Pkcs9SigningTime, all wrapped by the calling overload.
    /// </summary>
    private static DateTime ExtractUtcTimestamp(SignerInfo counterSignerInfo)
    {
        const string szOID_RSA_signingTime = "1.2.840.113549.1.9.5";
        var signingTimeInfo = counterSignerInfo
            .SignedAttributes
            .OfType<CryptographicAttributeObject>()
            .Single(signedAttribute => signedAttribute.Oid.Value == szOID_RSA_signingTime);

        return ((Pkcs9SigningTime)signingTimeInfo.Values[0]).SigningTime;
    }

    /// <summary>
    /// P/Invoke declarations used alongside the statically imported crypt32 helpers;
    /// MsiGetFileSignatureInformation returns an int result that is checked against zero.
    /// </summary>
    private static class NativeMethods
    {
        [DllImport("msi.dll", EntryPoint = "MsiGetFileSignatureInformation", CharSet = CharSet.Unicode)]
        public static extern int MsiGetFileSignatureInformation(
            [In] string szSignedObjectPath,
            [In] int dwFlags,
            out IntPtr ppcCertContext,
            [In] IntPtr pbHashData,
            [In, Out] ref int pcbHashData);

        /// <summary>
        /// Cleanup calls for the handles from CryptQueryObject; their results are ignored in
        /// ExtractSignedMessage's finally.
        /// </summary>
        [DllImport("crypt32.dll", EntryPoint = "CryptMsgClose", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CryptMsgClose([In] IntPtr hCryptMsg);

        [DllImport("crypt32.dll", EntryPoint = "CertCloseStore", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool CertCloseStore([In] IntPtr hCertStore, [In] uint dwFlags);
    }
}
