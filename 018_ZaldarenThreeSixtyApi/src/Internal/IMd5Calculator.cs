/*
 * Computes an MD5 digest of the file at a path asynchronously and returns it as a string.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Api.Internal
{
    internal interface IMd5Calculator
    {
        Task<string> CalculateAsync(string filePath);
    }
}
