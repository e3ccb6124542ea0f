/*
 * Contract for building a credit-checkout URL string for a given subscription ID.
 */
namespace Zaldaren.Configuration
{
	public interface ICreditCheckoutUrlBuilder
	{
		string Build(string subscriptionId);
	}
}
