/*
 * Gets the super admin asynchronously.
 */
using System.Threading.Tasks;

namespace Zaldaren.Design.Localization.Internal
{
    internal interface ISuperAdminProvider
    {
        Task<SuperAdmin> GetSuperAdminAsync();
    }
}
