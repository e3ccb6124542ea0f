using System;
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
	/// <summary>
	/// Enum representing the scene type.
	/// </summary>
	public enum SceneType
	{
		/// <summary>
		/// Scene type.
		/// </summary>
		[XmlEnum("scene")]
		Scene = 0,

		/// <summary>
		/// Quiz type.
		/// </summary>
		[XmlEnum("quiz")]
		Quiz = 1
	}
}
