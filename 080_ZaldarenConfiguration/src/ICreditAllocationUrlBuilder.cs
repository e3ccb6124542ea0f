/*
 * Contract for building a credit-allocation URL string with no inputs.
 */
namespace Zaldaren.Configuration
{
	public interface ICreditAllocationUrlBuilder
	{
		string Build();
	}
}
