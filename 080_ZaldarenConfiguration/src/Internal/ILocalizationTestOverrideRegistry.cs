#nullable enable
using System.Collections.Generic;
using Zaldaren.Configuration.Subscriptions;
using Zaldaren.Doubles.Win32;

namespace Zaldaren.Configuration.Internal;

/// <summary>
/// Reads, writes and removes the stored localization test overrides as one unit.
/// </summary>
public interface ILocalizationTestOverrideRegistry
{
	LocalizationTestOverrideData Read();
	void Write(LocalizationTestOverrideData data);
	void Clear();
}

/// <summary>
/// RegistryProvider wrapper so that we can mock out registry calls as much as possible
/// because many of the methods are static.
/// </summary>
public interface IRegistryUtils
{
	/// <summary>
	/// Overloads without a subtree leave the choice of hive to the implementation; the IRegistryKey
	/// overloads target the key passed in, which may be null.
	/// </summary>
	bool RegistryPathAndKeyExists(string path, string keyName);
	bool RegistryPathAndKeyExists(IRegistryKey? subtree, string path, string keyName);

	void Delete(string path, string keyName);
	void Delete(IRegistryKey? subtree, string path, string keyName);

	void Write(string path, string keyName, object? value);
	void Write(IRegistryKey? subtree, string path, string keyName, object? value);

	IRegistryKey OpenLocalMachineKey();

	/// <summary>
	/// The default is returned when the value is absent; it may be null.
	/// </summary>
	object Read(string path, string keyName, object? defaultValue = null);
	object Read(IRegistryKey? subtree, string path, string keyName, object? defaultValue = null);

	IEnumerable<string> ReadAllValues(string path, PreferredRegistry preferredRegistry);
}
