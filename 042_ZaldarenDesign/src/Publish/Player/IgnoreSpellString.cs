/*
 * Pairs a known player string name with a text value; both fields are public and can be changed
 * after construction.
 */
using Zaldaren.Enums;

namespace Zaldaren.Design.Publish.Player;

	public sealed class IgnoreSpellString
	{
		public KnownPlayerString Name;


		public string Value = string.Empty;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="name"></param>
		/// <param name="val"></param>
		public IgnoreSpellString(KnownPlayerString name, string val)
		{
			Value = val;
			Name = name;
		}
	}
