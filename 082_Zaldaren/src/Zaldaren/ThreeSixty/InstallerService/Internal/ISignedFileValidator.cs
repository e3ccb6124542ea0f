/*
 * Checks a signed file against a list of allowed X.509 certificates, answering true or false.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal;

using System.Collections.Generic;
using System.Security.Cryptography.X509Certificates;

internal interface ISignedFileValidator
{
    bool HasValidSignature(string signedFilePath, IReadOnlyList<X509Certificate2> allowedCertificates);
}
