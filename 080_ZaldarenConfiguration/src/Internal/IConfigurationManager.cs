/*
 * Internal contract that returns a configuration value string for a key.
 */
namespace Zaldaren.Configuration.Internal
{
	internal interface IConfigurationManager
	{
		string GetValue(string key);
	}
}
