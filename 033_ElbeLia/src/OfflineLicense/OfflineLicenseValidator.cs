/*
 * Checks an offline license string and reports one LicenseCheckResult. The JSON envelope is parsed
 * first, and its signature over the inner License text is checked against an embedded certificate
 * pinned by thumbprint. Only then is the inner license parsed and checked. It must match this
 * machine's RequestHash and fall inside its start date and its expiration date plus a grace
 * period. RequestHash is an MD5 hex digest of the resolved installation id and the Windows SQM
 * machine id.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using Zaldaren;
using ElbeLia;
using Microsoft.Win32;
using Newtonsoft.Json;
using Autofac;
using Zaldaren.Configuration;

namespace ElbeLia.OfflineLicense
{
    /// <summary>
    /// Invalid covers a failed signature, a token mismatch and a future start date, while Other
    /// covers any exception thrown during validation.
    /// </summary>
    public enum LicenseCheckResult
    {
        Valid,
        Expired,
        Missing,
        Invalid,
        Other
    }

    public class OfflineLicenseValidator
    {
        // --- Configuration ---

        private const string LicenseCertificateThumbprint = "F2F3C6505EEFAB57140347CF3D334C20E3238488";

        /// <summary>
        /// Holds the certificate as the UTF-8 bytes of its Base64 text, and
        /// ValidateLicense(envelope) loads it on each call.
        /// </summary>
        private readonly byte[] LicenseCertificate = Encoding.UTF8.GetBytes(
            "MIID2zCCAsOgAwIBAgIUbNROiYn+dg0rhrzOkGlFxEDpjtYwDQYJKoZIhvcNAQEL\r\nBQAwfTELMAkGA1UEBhMCVVMxCzAJBgNVBAgMAk5ZMREwDwYDVQQHDAhOZXcgWW9y\r\nazEfMB0GA1UECgwWQXJ0aWN1bGF0ZSBHbG9iYWwsIExMQzEUMBIGA1UECwwLRW5n\r\naW5lZXJpbmcxFzAVBgNVBAMMDmFydGljdWxhdGUuY29tMB4XDTI1MDEyOTE4NDgy\r\nMVoXDTI2MDEyOTE4NDgyMVowfTELMAkGA1UEBhMCVVMxCzAJBgNVBAgMAk5ZMREw\r\nDwYDVQQHDAhOZXcgWW9yazEfMB0GA1UECgwWQXJ0aWN1bGF0ZSBHbG9iYWwsIExM\r\nQzEUMBIGA1UECwwLRW5naW5lZXJpbmcxFzAVBgNVBAMMDmFydGljdWxhdGUuY29t\r\nMIIBIjANBgkqhkiG9w0BAQEFAAOCAQ8AMIIBCgKCAQEA54cTalxgYPZlI4QYLa3O\r\nFOn1G36l8Ioi6vSGRzLBSB8GpAolQPkJlUN9cubA9scW/kLZuGIyymHzpzlrtpZG\r\ncHuNal1sw4pepppTYXC842p9IiC7d+3SuKSgWhx0wjRWiYkSUAp5ql37WaV3wTSX\r\nG6l0A2uEh3xec9sBXD4M0TjM7Br+21UzPz2cFi0xnGf4haB9Ijghpzq7h6BJ3aCV\r\n2ehWeGvbFRg82hm/Pq7XtMvq/2LrBnrOuZVZgmEeM4aTQNbJ9j5/0p/7/R8jKpvJ\r\ngyoBbX10tLya+pSHpE6Bh3SdXQ38NxONcqaKodgbhm/W+O7RP7V1NIlHblS2iIAC\r\n5wIDAQABo1MwUTAdBgNVHQ4EFgQUYSbEDehCJBISL7qn5Ym6O4QGhekwHwYDVR0j\r\nBBgwFoAUYSbEDehCJBISL7qn5Ym6O4QGhekwDwYDVR0TAQH/BAUwAwEB/zANBgkq\r\nhkiG9w0BAQsFAAOCAQEABUvGhdJG8d/fF9OBlBj21QOq8xdXHke8icEZ51GNURXM\r\naCUKqMdr1OIp8r7IdNjnnywWCgtVKPGvPAFPKjLfh9vkX5PFv7SyKJRSUxFRJJXD\r\nUFcGU4KZDReTEoYac1OXOP6nF0lYqCVbZ40HvinKTWmA071jx/2QUFwHiiqkmq6B\r\nB+pweOAKUvpaVljZrcaCFH0Icckf/neVuR+qtFhJfNu9RCkjl6TqNi0I3BNKHf35\r\n4cdaUgDAnKQn0tBxl+Hv8vM0Oecvi2jUAD70e/jfuCc5xGvcTQ9JJJ0yeA8xIVwO\r\nZugYeUopVJp4ZpvRfCdxkzKm5uHEaZ6n3g3TIfENeQ==");

        /// <summary>
        /// Five days are added to the expiration date before comparing. For example, an expiration
        /// on the 10th stays Valid through the 15th and becomes Expired on the 16th.
        /// </summary>
        private readonly TimeSpan GracePeriod = new TimeSpan(5, 0, 0, 0);

        /// <summary>
        /// Validates the license data structure, signature, and dates.
        /// </summary>
        public LicenseCheckResult ValidateLicense(string licenseJson)
        {
            // Malformed JSON, a null envelope or inner license, bad Base64 and other failures are
            // caught below and reported as Other rather than thrown.
            try
            {
                // 1. Deserialize outer envelope
                var licenseEnvelope = JsonConvert.DeserializeObject<StorylineLicenseEnvelope>(licenseJson);

                // 2. Validate Signature
                if (!ValidateLicense(licenseEnvelope))
                {
                    return LicenseCheckResult.Invalid;
                }

                // 3. Deserialize inner payload
                var license = JsonConvert.DeserializeObject<StorylineLicense>(licenseEnvelope.License);

                // 4. Verify Request Token (Machine Binding)
                if (!license.RequestToken.Replace("-", "").EqualsIgnoreCase(RequestHash.Replace("-", "")))
                {
                    // Dashes are removed and case is ignored on both sides, because RequestHash is
                    // BitConverter output such as "ab-cd-…", so a token written as "ABCD…" still
                    // matches.
                    return LicenseCheckResult.Invalid;
                }

                // 5. Check Start Date
                if (license.StartDate.Date > DateTime.Now.Date)
                {
                    // Only the date parts are compared, so a license whose start date is today is
                    // accepted.
                    return LicenseCheckResult.Invalid;
                }

                // 6. Check Expiration
                if (license.ExpirationDate.Add(GracePeriod).Date < DateTime.Now.Date)
                {
                    // Expired is reported only after the signature, token and start date checks
                    // have passed.
                    return LicenseCheckResult.Expired;
                }

                return LicenseCheckResult.Valid;
            }
            catch (Exception)
            {
                return LicenseCheckResult.Other;
            }
        }

        /// <summary>
        /// Verifies the signature over the exact inner License string before it is deserialized. It
        /// pins the certificate by thumbprint, hashes the UTF-8 bytes with SHA-256, and checks the
        /// hash with the certificate's RSA public key using PKCS#1 padding.
        /// </summary>
        private bool ValidateLicense(StorylineLicenseEnvelope envelope)
        {
            // Load the embedded certificate
            var certificate = new X509Certificate2(LicenseCertificate);

            // pin to a known certificate/thumbprint for extra safety
            if (!certificate.Thumbprint.EqualsIgnoreCase(LicenseCertificateThumbprint))
                return false;

            using (var rsa = certificate.GetRSAPublicKey())
            {
                var hashToVerify = SHA256.Create()
                    .ComputeHash(Encoding.UTF8.GetBytes(envelope.License));
                var signature = Convert.FromBase64String(envelope.Signature);

                return rsa.VerifyHash(
                    hashToVerify,
                    signature,
                    HashAlgorithmName.SHA256,
                    RSASignaturePadding.Pkcs1);
            }
        }

        /// <summary>
        /// Recomputed on each access from the container-resolved installation id and
        /// WindowsDeviceId, joined by "/". A null device id becomes an empty text after the slash.
        /// </summary>
        public string RequestHash => CreateRequestHash($"{ContainerFactoryBase.Container.Resolve<IIdentification>().InstallationId}/{WindowsDeviceId}");

        private string CreateRequestHash(string value)
        {
            using (MD5 md = MD5.Create())
            {
                // The 16 MD5 bytes become 47 characters of dash-separated hex pairs, which are
                // lowercased here.
                return BitConverter
                    .ToString(md.ComputeHash(Encoding.ASCII.GetBytes(value)))
                    .ToLowerInvariant();
            }
        }

        /// <summary>
        /// Reads MachineId under HKLM\Software\Microsoft\SQMClient and strips its braces. It yields
        /// null when the key or value is absent or the read throws.
        /// </summary>
        private string WindowsDeviceId
        {
            get
            {


                try
                {
                    using (var key = Registry.LocalMachine.OpenSubKey("Software\\Microsoft\\SQMClient"))
                        return ((string)key?.GetValue("MachineId"))?.Replace("{", "").Replace("}", "");
                }
                catch (Exception)
                {
                    return null;
                }
            }
        }
    }

}
