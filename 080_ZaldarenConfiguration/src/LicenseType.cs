/*
 * License kinds, with Unknown first so the default value is Unknown.
 */
namespace Zaldaren.Configuration
{
	public enum LicenseType
	{
		Unknown,
		Individual,
		Team
	}
}
