/*
 * Four values SignedFileValidator uses to classify a signer's counter signatures.
 */
namespace Zaldaren.ThreeSixty.InstallerService.Internal;

internal enum HashAlgorithm
{
    None = 0,
    Multiple = 1,
    SHA1 = 2,
    SHA256 = 3,
}
