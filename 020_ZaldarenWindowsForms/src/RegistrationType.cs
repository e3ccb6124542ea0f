/*
 * Enumerates the registration tiers, starting at Trial with the value 0.
 */
namespace Zaldaren.Windows.Forms
{
	public enum RegistrationType
	{
		Trial,
		Standard,
		Enterprise,
		Professional
	}
}
