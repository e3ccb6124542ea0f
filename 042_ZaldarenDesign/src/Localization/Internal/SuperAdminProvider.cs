/*
 * Fetches the team admin's details and repackages them as a SuperAdmin. The avatar bytes are kept
 * only when the service reports that an avatar exists.
 */
using Zaldaren.ThreeSixty.Remoting.Model.Json;
using System.Threading.Tasks;

namespace Zaldaren.Design.Localization.Internal;

internal sealed class SuperAdminProvider : ISuperAdminProvider
{
    private readonly IAdminService adminService;

    public SuperAdminProvider(IAdminService adminService)
    {
        this.adminService = adminService;
    }

    public async Task<SuperAdmin> GetSuperAdminAsync()
    {
        var adminInfo = await adminService.GetAdminInfoAsync().ConfigureAwait(false);

        return new SuperAdmin(
            displayName: BuildDisplayName(adminInfo),
            emailAddress: adminInfo.Email,
            avatar: adminInfo.HasAvatar ? adminInfo.AvatarMini : null);
    }

    private static string BuildDisplayName(AdminInfo adminInfo)
    {
        // If the last name is missing, Join leaves a trailing space that Trim removes. If both
        // names are missing, the result is an empty string.
        return string.Join(" ", adminInfo.FirstName, adminInfo.LastName).Trim();
    }
}
