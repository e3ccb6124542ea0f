/*
 * Exposes the install location as a read-only string.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public interface IInstallLocationSetting
    {
        string InstallLocation { get; }
    }
}
