using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Xml;
using Zaldaren.Configuration;

namespace Zaldaren.Video
{
	/// <summary> 
	/// Manages reading values from the executing assembly's configuration file's 
	/// 'AssemblySettings' section.  Once configured in an assembly's config file, you need 
	/// only create a single instance of this type to leverage it.  Retrieve settings 
	/// using the provided indexer, or, use the static methods.
	/// </summary>
	public sealed class AssemblySettings {
		/// <summary> 
		/// Pre-loads configuration settings when this class is first used.
		/// This will load the settings for this assembly.
		/// </summary>
		static readonly AssemblySettings DefaultInstance = new AssemblySettings();
		/// <summary>
		/// Null when the config file has no assemblySettings element, or in design mode; the
		/// indexer treats null as having no settings.
		/// </summary>
		readonly IDictionary settings;


		/// <summary> 
		/// Return the singleton instance that represents the configuration file's settings.
		/// </summary>
		public static AssemblySettings Default { get { return DefaultInstance; } }

		/// <summary> 
		/// Requires that this class be used only through the provided singleton instance.
		/// This constructor will load the settings for the calling assembly.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		AssemblySettings() : this(Assembly.GetCallingAssembly()) { }

		/// <summary> 
		/// Creates a new instance.  Private to ensure singleton behavior.
		/// </summary>
		AssemblySettings(Assembly asm) {
			// The parameterless constructor is kept from inlining so GetCallingAssembly sees the
			// frame that called it; for Default that is this assembly's static initializer.
			settings = GetConfig( asm );
		}

		/// <summary> 
		/// Gets the assembly setting in the config file at the given property name.  You
		/// must add the setting to the 'assemblySetting' section of your config file manually
		/// for now.
		/// </summary>
		/// <param name="key">The name of the property to get.</param>
		public string this[string key] {
			get {
				string value = null;
				if (settings != null)
					value = settings[key] as string;

				// A missing key or a non-string value gives an empty string, never null.
				return value ?? "";
			}
		}

		/// <summary> 
		/// Returns the value found for the assembly setting in the config file at the given 
		/// property name, or the value specified as defaultValue.
		/// </summary>
		public static int GetIntConfigProperty(string propertyName, int defaultValue = 0) {
			int value;
			// Taken here, not inside GetConfigProperty, so the lookup reads the caller's config
			// file rather than this assembly's.
			var callingAssembly = Assembly.GetCallingAssembly();
			// Invariant culture keeps parsing independent of the UI locale. In design mode, or on
			// a missing, empty or unparsable value, the default is returned.
			if (!IDE.DesignMode && int.TryParse(
				GetConfigProperty(propertyName, callingAssembly),
				System.Globalization.NumberStyles.Integer, 
				System.Globalization.CultureInfo.InvariantCulture, 
				out value))
			{
				return value;
			}

			return defaultValue;
		}

		/// <summary> 
		/// Returns the value found for the assembly setting in the config file at the given 
		/// property name, or the value specified as defaultValue.
		/// </summary>
		public static float GetFloatConfigProperty(string propertyName, float defaultValue = 0.0F) {
			float value;
			var callingAssembly = Assembly.GetCallingAssembly();
			if (!IDE.DesignMode && float.TryParse(
				GetConfigProperty(propertyName, callingAssembly),
				System.Globalization.NumberStyles.Float,
				System.Globalization.CultureInfo.InvariantCulture,
				out value)) {
				return value;
			}

			return defaultValue;
		}

		/// <summary> 
		/// Gets the value found for the assembly setting in the config file at the given 
		/// property name, or String.Empty if not found/set.
		/// </summary>
		static string GetConfigProperty(string propertyName, Assembly targetAssembly) {
			// The config file is read and parsed again on every call; nothing is cached.
			IDictionary config = GetConfig(targetAssembly);
			object val = config == null ? null : config[propertyName];

			if (val == null) {
				return string.Empty;
			}

			return val.ToString();
		}

		/// <summary>
		/// Returns the raw settings from the calling assembly's settings element
		/// </summary>
		public static IDictionary GetConfig() {
			return GetConfig(Assembly.GetCallingAssembly());
		}

		/// <summary> 
		/// Gets access to the configuration settings for the given 
		/// assembly.
		/// </summary>
		static IDictionary GetConfig(Assembly asm) {

			if (IDE.DesignMode)
			{
				return null;
			}

			// For example, Foo.dll reads Foo.dll.config beside it; a missing file gives no
			// settings, and Load throws if the file is not well-formed XML.
			string cp = asm.Location + ".config";
			if (!File.Exists(cp)) {
				return null;
			}
			XmlDocument config = new XmlDocument();
			// No DTDs or external entities are fetched while loading.
			config.XmlResolver = null;
			using (XmlTextReader reader = new XmlTextReader(cp)) {
				reader.XmlResolver = null;
				config.Load(reader);
			}

			// Only the first assemblySettings element is used; any later ones are ignored.
			foreach (XmlNode n in config.GetElementsByTagName("assemblySettings")) {
				if (n.LocalName == "assemblySettings"){
					System.Configuration.DictionarySectionHandler sh = new System.Configuration.DictionarySectionHandler();
					return (IDictionary)sh.Create(null, null, n);
				}
			}

			return null;
		}
	}
}
