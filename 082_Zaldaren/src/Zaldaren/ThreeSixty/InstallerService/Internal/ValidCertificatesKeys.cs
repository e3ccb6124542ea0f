/*
 * Keeps one PEM-encoded X.509 certificate as the string constant Production: a BEGIN CERTIFICATE
 * header, base64 body lines each ending in CRLF, and an END CERTIFICATE footer with no trailing
 * newline.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal;

internal static class ValidCertificatesKeys
{
    /// <summary>
    /// Replacing the certificate means replacing the whole block, since altering any base64
    /// character yields different DER bytes and a different or unparseable certificate. Keep the
    /// header and footer lines intact, because PEM readers locate the body by them.
    /// </summary>
    public const string Production = "-----BEGIN CERTIFICATE-----\r\n" +
        "MIIEGjCCAwICCQC5uXoVDStwAzANBgkqhkiG9w0BAQsFADCBzjELMAkGA1UEBhMC\r\n" +
        "VVMxETAPBgNVBAgMCE5ldyBZb3JrMREwDwYDVQQHDAhOZXcgWW9yazEgMB4GA1UE\r\n" +
        "CgwXQXJ0aWN1bGF0ZSBHbG9iYWwsIEluYy4xHTAbBgNVBAsMFFBsYXRmb3JtIEVu\r\n" +
        "Z2luZWVyaW5nMSQwIgYDVQQDDBszNjAtcHJvZHVjdHMuYXJ0aWN1bGF0ZS5jb20x\r\n" +
        "MjAwBgkqhkiG9w0BCQEWI3BsYXRmb3JtKzM2MHByb2R1Y3RzQGFydGljdWxhdGUu\r\n" +
        "Y29tMB4XDTIxMDEwNzE4NTYzMFoXDTIyMDMxOTE4NTYzMFowgc4xCzAJBgNVBAYT\r\n" +
        "AlVTMREwDwYDVQQIDAhOZXcgWW9yazERMA8GA1UEBwwITmV3IFlvcmsxIDAeBgNV\r\n" +
        "BAoMF0FydGljdWxhdGUgR2xvYmFsLCBJbmMuMR0wGwYDVQQLDBRQbGF0Zm9ybSBF\r\n" +
        "bmdpbmVlcmluZzEkMCIGA1UEAwwbMzYwLXByb2R1Y3RzLmFydGljdWxhdGUuY29t\r\n" +
        "MTIwMAYJKoZIhvcNAQkBFiNwbGF0Zm9ybSszNjBwcm9kdWN0c0BhcnRpY3VsYXRl\r\n" +
        "LmNvbTCCASIwDQYJKoZIhvcNAQEBBQADggEPADCCAQoCggEBAJxyybn9IJsUro2G\r\n" +
        "1L67yQ+XP4dxeEgMK7VL9huRqthgqKN7xvfF3dpTS3UVzmacCMSCvgbPDGYB/X+M\r\n" +
        "ajVh9UWUhM4/7mG/8VdaXggm7qTs3n0bu9loVA8SvCaulKvZaYUgILFFsEDxWahG\r\n" +
        "DlI8AwX4IHD2kEcrYbA6ImqVpTRT3ToKe/rAgQejm0r0LmuwbwpOT/73NYIjNDnx\r\n" +
        "j+ZtdR4ivabiILTMy3JcNqGiG05R3AjujLOj2NCuqdmjwjInHZuBW5TzVGqD1YjP\r\n" +
        "uvntzGKiMgEu991o9HGrBV6blI0ZO6iI7Dz2Xcpym+wGEseMX1ebJRHN6t3p5PzB\r\n" +
        "yxUncQcCAwEAATANBgkqhkiG9w0BAQsFAAOCAQEAgjP/ySgEiMajvdEh8ikLYEiZ\r\n" +
        "1D6nHI2ZBhEY3303LzhNgPVyuCsjcfH1w8znLtfPjH5WCNA5iASLvLFMHeZTvhHw\r\n" +
        "Nl+nmJsSPUi75yfQoV02YbRKow2bkZc6zUKYsdz38yNRNtvVOdoJsf0s8y0t8DF0\r\n" +
        "/O8dnqJNFtO8PLSyrxudTHiCoQN+bBHUtMjc8PeI5XYnYvrNDM/f+II1/dErhGXk\r\n" +
        "uD/N/O61DaOA2wV03eaP74H41FNJLnngkl4SmqgqW2PpwvwlzDb37WrZboMiSUJf\r\n" +
        "m4TItgpSLRcCZfoR7tYfEsUtju2JCRDk1hN/+THbsj02MYNtiydSiE+UF6yLMw==\r\n" +
        "-----END CERTIFICATE-----";
}
