/*
 * Marks a condition group as nand by its type alone. It adds only the element name that
 * bwCondition and bwConditionGroup map to this class.
 */
using System.Diagnostics.CodeAnalysis;

namespace Zaldaren.Bridgewater.Player.Conditions
{
	/// <summary>
	/// contains condition statements
	/// </summary>
	[SuppressMessage("Microsoft.Usage", "CA2235:MarkAllNonSerializableFields")]
	[SuppressMessage("Microsoft.Design", "CA1034:NestedTypesShouldNotBeVisible")]
	public sealed class bwNand : bwConditionGroup
	{
		public const string XML_NODE_NAME = "nand";

		public bwNand()
			: base()
		{
		}
	}
}
