/*
 * Returns valid certificates as JSON for a given certificate thumbprint.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api
{
    public interface IValidCertificatesClient
    {
        Task<string> GetValidCertificatesJsonAsync (string thumbprint);
    }
}
